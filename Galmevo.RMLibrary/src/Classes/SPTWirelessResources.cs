/*
 * Classifies wireless product names by matching them against fixed lists of initiators, boosters
 * and DRX units, each split into a 100 and a 200 group. Every public check first passes the name
 * through TrimName, which drops a bracketed suffix, and then looks it up. The Is* checks search
 * the merged 100 and 200 list ignoring case, while the *Is100 and *Is200 checks search one group
 * with case-sensitive ordinal equality.
 */
using System;
using System.Linq;

namespace  Galmevo.RMLibrary.Classes
{
         public class SPTWirelessResources
        {
  
            private static readonly string[] wireless100Initiators = new string[]
            {
                "i-kon Plugin",
            };

            private static readonly string[] wireless200Initiators = new string[]
            {
                "i-kon W",
            };

            private static readonly string[] wireless100Boosters = new string[]
            {
                "Pentex W 8 - 227",
                "Pentex W 16 - 454",
            };


            private static readonly string[] wireless200Boosters = new string[]
{
                "Pentex W medium",
                "Pentex W large",
                "Pentex W small",
                "Pentex W Dev",

                };

            private static readonly string[] wireless100Drx = new string[]
            {
                "DRX 100",
            };


            private static readonly string[] wireless200Drx = new string[]
{
                "DRX 200 large",
                "DRX 200 premium",
                "DRX small",
                "DRX Dev",
            };

            // Combine 100 and 200 arrays into a single array for each type
            private static string[] allWirelessInitiators => wireless100Initiators.Concat(wireless200Initiators).ToArray();
            /// <summary>
            /// Each access builds a new array, so every Is* call concatenates the two groups
            /// afresh.
            /// </summary>
            private static string[] allWirelessBoosters => wireless100Boosters.Concat(wireless200Boosters).ToArray();
            private static string[] allWirelessDrx => wireless100Drx.Concat(wireless200Drx).ToArray();

    /// <summary>
    /// Removes the "Item Code" bit from the name
    /// </summary>
    private static string TrimName(string name)
    {
        // Cuts at the first " [" and trims what is left, so "DRX 100 [X1]" gives "DRX 100". A name
        // without " [" comes back untouched, so a stray leading or trailing space then stops a
        // match. A null name throws.
        if (name.IndexOf(" [") > -1)
            return name.Substring(0, name.IndexOf(" [")).Trim();
        else
            return name;
    }


            public static bool IsWirelessBooster(string name)
            {
                // Case is ignored here, so "pentex w dev [X1]" counts as a booster.
                return allWirelessBoosters.Contains(TrimName(name), StringComparer.OrdinalIgnoreCase);
            }


            public static bool IsWirelessInitiator(string name)
            {
                return allWirelessInitiators.Contains(TrimName(name), StringComparer.OrdinalIgnoreCase);
            }

            public static bool IsWirelessDrx(string name)
            {
                return allWirelessDrx.Contains(TrimName(name), StringComparer.OrdinalIgnoreCase);
            }

            public static bool WirelessInitiatorIs100(string name)
            {
                // No comparer is passed, so matching is case-sensitive: "i-kon plugin" fails here
                // even though IsWirelessInitiator accepts it.
                return wireless100Initiators.Contains(TrimName(name));
            }

            public static bool WirelessInitiatorIs200(string name)
            {
                return wireless200Initiators.Contains(TrimName(name));
            }


            public static bool WirelessDrxIs100(string name)
            {
                return wireless100Drx.Contains(TrimName(name));
            }

            public static bool WirelessDrxIs200(string name)
            {
                return wireless200Drx.Contains(TrimName(name));
            }

            public static bool WirelessBoosterIs100(string name)
            {
                return wireless100Boosters.Contains(TrimName(name));
            }

            public static bool WirelessBoosterIs200(string name)
            {
                return wireless200Boosters.Contains(TrimName(name));
            }


        }
    }
