using System;

namespace Galmevo.CommonDesign
{
    /// <summary>
    /// A state the loading code never expects (a deck or segment that is not there).
    /// </summary>
    public class InternalError : Exception
    {
        public InternalError(string message) : base(message)
        {
        }
    }
}
