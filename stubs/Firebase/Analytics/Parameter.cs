// Stand-in for Firebase for Unity (Firebase): dependencies are available, analytics calls are written to the console, no dynamic link ever arrives.
namespace Firebase.Analytics
{
    public sealed class Parameter
    {
        internal readonly string Name;
        internal readonly object Value;

        public Parameter(string parameterName, string parameterValue)
        {
            Name = parameterName;
            Value = parameterValue;
        }

        public Parameter(string parameterName, long parameterValue)
        {
            Name = parameterName;
            Value = parameterValue;
        }

        public override string ToString()
        {
            return Name + "=" + Value;
        }
    }
}
