using System;

namespace Galmevo.CommonDesign
    {
    /// <summary>
    /// Represents event arguments carrying a hole updated in the loading editor
    /// </summary>
    public class LoadingEditorUpdateEventArgs : EventArgs
        {
        /// <summary>
        /// The updated hole
        /// </summary>
        private BaseHole _Hole;

        /// <summary>
        /// Initializes a new instance of <see cref="LoadingEditorUpdateEventArgs"/>.
        /// </summary>
        /// <param name="hole">The updated hole</param>
        public LoadingEditorUpdateEventArgs( BaseHole hole )
            {
            // The hole is stored as passed in, and the event exposes it read-only.
            _Hole = hole;
            }

        /// <summary>
        /// Gets the updated hole
        /// </summary>
        public BaseHole Hole
            {
            get { return _Hole; }
            }
        }
    }
