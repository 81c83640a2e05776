// Stand-in for the C-Sharp-Promise library (RSG): a working replacement of what the game calls. See the README.
using System;

namespace RSG
{
    public interface IRejectable
    {
        void Reject(Exception ex);
    }
}
