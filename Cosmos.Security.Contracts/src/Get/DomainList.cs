/*
 * List response of domain Id and name pairs, where the list starts empty rather than null.
 */
using System;
using System.Collections.Generic;

namespace Cosmos.Security.Contracts.Get
{
    public class DomainList
    {
        public List<DomainListItem> Domains { get; set; } = new List<DomainListItem>();
    }

    public class DomainListItem
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }
}
