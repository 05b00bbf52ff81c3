/*
 * Response body listing the ids of several created objects; the list starts empty.
 */
using System;
using System.Collections.Generic;

namespace Cosmos.Contracts.Api
{
    [Serializable]
    public class ObjectsCreated
    {
        public List<Guid> Ids { get; set; } = new List<Guid>();

        public ObjectsCreated()
        {
        }
    }
}
