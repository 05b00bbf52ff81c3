/*
 * Marks an element to leave out of API documents. IsExcluded matches document names exactly, and
 * an attribute given no names excludes the element from every document.
 */
using System;
using System.Linq;

namespace Cosmos.Contracts.Api.Swagger
{
    [AttributeUsage(AttributeTargets.All)]
    public class ExcludeFromApiDocumentAttribute : Attribute
    {
        private readonly string[] documents;

        public ExcludeFromApiDocumentAttribute(params string[] documents)
        {
            this.documents = documents;
        }

        public bool IsExcluded(string document)
        {
            if (documents == null || documents.Length == 0)
                return true;

            return documents.Contains(document);
        }

    }
}
