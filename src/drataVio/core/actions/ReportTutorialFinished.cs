/*
 * Sends the field-less "reportTutorialFinished" action; no result data.
 */
namespace drataVio.core.actions
{
    public sealed class ReportTutorialFinished : AbstractAction<DefaultResult>
    {
        public ReportTutorialFinished() : base("reportTutorialFinished")
        {
        }
    }
}
