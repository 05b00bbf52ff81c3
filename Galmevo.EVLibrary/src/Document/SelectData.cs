namespace Galmevo.EVLibrary
{
    /// <summary>
    /// What a picking colour of a view stands for: the view object drawn and the part of it
    /// (Data, e.g. a deck index) or null for the whole.
    /// </summary>
    public class SelectData
    {
        public SelectData(object entity, object data)
        {
            Entity = entity;
            Data = data;
        }

        public object Entity { get; }
        public object Data { get; }
    }

    /// <summary>
    /// A part of an entity that can be selected on its own (BaseEntity.SubSelectors), with the
    /// world point a selection polygon tests it by.
    /// </summary>
    public class SelectDataGrip
    {
        public SelectDataGrip(BaseEntity entity, object data, T3DVector grip)
        {
            Entity = entity;
            Data = data;
            Grip = grip;
        }

        public BaseEntity Entity { get; }
        public object Data { get; }
        public T3DVector Grip { get; }
    }

    /// <summary>
    /// Raised by BaseEntityOwner.VerifyIntegrity when the document's data fails its checks.
    /// </summary>
    public class DataVerifyException : System.Exception
    {
        public DataVerifyException(string message) : base(message)
        {
        }
    }
}
