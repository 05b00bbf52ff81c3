using System;

namespace Galmevo.RMLibrary
{
    /// <summary>A product looked up by its ID that the resources do not hold.</summary>
    public class ResourceNotFound : Exception
    {
    }
}
