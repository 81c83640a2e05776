// Stand-in for the C-Sharp-Promise library (RSG): a working replacement of what the game calls. See ../README.md.
using System;

namespace RSG
{
    public interface IRejectable
    {
        void Reject(Exception ex);
    }
}
