// Stand-in for the C-Sharp-Promise library (RSG): a working replacement of what the game calls. See the README.
namespace RSG
{
    public enum PromiseState
    {
        Pending,
        Rejected,
        Resolved
    }
}
