/*
 * Deserializes a socket response with the game's Json.NET settings and checks that the short $type
 * tags resolve to the event and profile classes through the action's binder.
 */
using drataVio.core;
using drataVio.core.actions;
using drataVio.core.serverEvent;
using drataVio.models.profiles;
using Newtonsoft.Json;
using Xunit;

namespace Game.Tests
{
    public class JsonBinderTests
    {
        [Fact]
        public void TypeTagsPickTheProfileAndEventClasses()
        {
            // The unknown field must be skipped by MissingMemberHandling.Ignore; the $type values
            // are short tags, not .NET type names, so only the binder can map them.
            const string json = @"{""statusCode"":1,""unknown"":0,""events"":[{""$type"":""rankUpEvent"",""newRank"":3}],
                ""result"":{""user"":{""$type"":""userProfile"",""userID"":7,""name"":""Ann"",""group"":{""$type"":""group"",""name"":""Clan""}}}}";
            var action = new GetUser(7);
            // the settings Request.SendSocketRequest reads a response with
#pragma warning disable CS0618 // Binder, as the game sets it
            var response = JsonConvert.DeserializeObject<Response<GetUser.Result>>(json, new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore,
                MissingMemberHandling = MissingMemberHandling.Ignore,
                TypeNameHandling = TypeNameHandling.Auto,
                Binder = action.GetBinder()
            });
            Assert.Equal(3, Assert.IsType<RankUpEvent>(Assert.Single(response.events)).newRank);
            // The userProfile tag yields UserProfileable and the nested group tag GroupProfile.
            var user = Assert.IsType<UserProfileable>(response.result.user);
            Assert.Equal("Ann", user.name);
            Assert.Equal("Clan", Assert.IsType<GroupProfile>(user.group).name);
        }
    }
}
