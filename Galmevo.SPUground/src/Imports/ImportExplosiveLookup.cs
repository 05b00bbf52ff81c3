using System;

using Galmevo.CommonDesign;
using Galmevo.RMLibrary;

namespace Galmevo.SPUground.Imports
{
	class ImportExplosiveLookup
	{
		// represents a lookup relationship between an explosive name to an RID for that explosive.
		// if the explosive does not exist in the resources, the explosive name will
		// be an empty string, but the RID is kept.

		string _ExplosiveRID;

		public string ImportExplosiveName
		{
			get;
		}

		public string ExplosiveRID
		{
			get
			{
				return _ExplosiveRID;
			}
			set
			{
				SetRID(value);
			}
		}

		public string ExplosiveName
		{ 
			get; 
			private set;
		}

		public ImportExplosiveLookup(String explosiveName, String explRID)
		{
            ImportExplosiveName = explosiveName;
            // The name is resolved only when the RID is set. Later changes to the library are not
            // picked up until the RID is assigned again.
            SetRID(explRID);

        }
        
		private void SetRID(string rid)
		{
			_ExplosiveRID = rid;
			if (_ExplosiveRID == "")
			{
				ExplosiveName = "";
				return;
			}
			else
			{
				BaseResource resource = null;
				// A RID the library cannot find leaves ExplosiveName empty, but the RID itself is
				// still stored.
				try
				{
					resource = ((RMResourceMgr)BlastContext.Context.Resources).GetResource(_ExplosiveRID);
				}
				catch (ResourceNotFound)
				{
					resource = null;
				}

				if (resource != null)
				{
					ExplosiveName = resource.Name;
					return;
				}
				else
				{
					ExplosiveName = "";
					return;
				}
			}
		}
	}
  }
