/*
 * Builds the "setDeviceIfa" action, without a button, with the ifa as its field.
 */
namespace drataVio.core.actions
{
    public sealed class SetDeviceIfa : AbstractAction<DefaultResult>
    {
        public SetDeviceIfa(string ifa) : base("setDeviceIfa")
        {
            AddField("ifa", ifa);
        }
    }
}
