// Stand-in for Google Play Games for Unity (GooglePlayGames): nobody is signed in, so no server auth code is given.
using System;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
    public sealed class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

        // The configuration only asks for server auth codes, which nobody signed in can be given.
        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
        }

        public static PlayGamesPlatform Activate()
        {
            return Instance;
        }

        // A server auth code is issued only for a signed-in player.
        public string GetServerAuthCode()
        {
            return null;
        }

        public void GetAnotherServerAuthCode(bool reAuthenticateIfNeeded, Action<string> callback)
        {
            callback(null);
        }
    }
}
