namespace Galmevo.CommonDesign
{
    // Members of BaseNode that 009's tools call; piece written by view13a until 007 holds them.
    public abstract partial class BaseNode
    {
        /// <summary>The ties that start or end at the node.</summary>
        public int CountTies() => _ForwardTies.Count + _BackwardTies.Count;
    }
}
