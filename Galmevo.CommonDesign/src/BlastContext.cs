/*
 * Keeps one static IBlastContext and mirrors every assignment into BaseBlastContext.Context, so
 * both static holders refer to the same object.
 */
using Galmevo.EVLibrary;
using Galmevo.RMLibrary;

namespace Galmevo.CommonDesign
{
    /// <summary>
    /// Contains the current blast context, which includes previous blast holes, the current blast, and resources.
    /// </summary>
    static public class BlastContext
    {
        static private IBlastContext _Context;

        static public IBlastContext Context
        {
            get { return _Context; }
            set
            {
                _Context = value;
                BaseBlastContext.Context = value;
                // Only a non-null context that has resources gets CheckForSiteResources copied
                // from them; otherwise the flag is left untouched.
                if (value != null && value.Resources != null)
                    BaseBlastContext.Context.CheckForSiteResources = value.Resources.ContainsSiteProductGRID;
            }
        }

        static public IBlastContext SetupTest()
        {
            _Context = new TestBlastContext();
            _Context.Resources.AddTestResources();
            // Unlike the setter, this path does not copy the site-resource flag.
            BaseBlastContext.Context = _Context;

            return _Context;
        }
    }
}
