using System;

namespace Cosmos.Contracts.Api
{
    /// <summary>
    /// Response returned when an object is succesfully created
    /// </summary>
    [Serializable]
    public class ObjectCreated
    {
        /// <summary>
        /// Id assigned to the newly created record.
        /// </summary>
        public Guid Id { get; set; }

        public ObjectCreated()
        { 
        }
    }
}
