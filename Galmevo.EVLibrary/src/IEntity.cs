namespace Galmevo.EVLibrary
{
    /// <summary>
    /// A drawable entity. It is held by an IEntityOwner and placed on an ILayer.
    /// </summary>
    public interface IEntity
    {
        IEntityOwner Owner { get; set; }
        ILayer Layer { get; set; }

        bool Selected { get; set; }
        bool Immobile { get; set; }
        bool UnSelectable { get; set; }
        /// <summary>
        /// The entity's row of report data, kept until the cached report data is cleared.
        /// </summary>
        Calnoza.Utils.BaseReportItem ReportData { get; set; }
        int Handle { get; }
        int Version { get; }
        int Rank { get; }
        bool IsLike(IEntity testEntity);
        bool IsExact(IEntity testEntity);
        /// <summary>
        /// withUndo decides whether the deletion can be undone. massive is passed through in the
        /// same way as in IEntityOwner.RemoveEntity.
        /// </summary>
        bool Delete(bool withUndo, bool massive);
        void Move(T3DVector offset, int grip);
        void Invalidate(IInvalidationSet mask);
        void SetNewManager(IEntityOwner newOwner);
        T3DVector GetGrip(int grip);
        int GripCount();
        /// <summary>
        /// Each IDataView gets its own view object for the same entity.
        /// </summary>
        IViewObject GetViewObject(IDataView viewer);
        T3DVector GetOrigin();
        System.Collections.Generic.IEnumerable<T3DVector> Grips();
        /// <summary>
        /// Formats the coordinates in a string for display in the status bar of the main window
        /// </summary> 
        string GetStatusString();

        void AddInformation(System.Collections.Generic.List<string> info, int grip);

        /// <summary>
        /// This function is intended to error check the entity.  
        /// The controller will call it with a list of strings.  
        /// If there are any errors found, there should be one
        /// string added to the list for each error found
        /// </summary>
        /// <param name="messages"></param>
        bool Verify(System.Collections.Generic.List<string> messages);

        string GetID();
    }
}
