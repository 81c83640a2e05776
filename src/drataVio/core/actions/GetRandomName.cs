/*
 * Asks by GET for a randomly chosen name, returned in the result's name field.
 */
namespace drataVio.core.actions
{
    public class GetRandomName : AbstractUserAction<GetRandomName.GetRandomNameResult>
    {
        public GetRandomName(ActionButton button) : base("getRandomName", button, HttpMethod.Get)
        {
            
        }

        public class GetRandomNameResult : AResult
        {
            public string name;
        }
    }
}
