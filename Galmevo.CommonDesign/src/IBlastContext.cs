/*
 * Defines the blast context, built on IBaseBlastContext, through which design code reaches a
 * blast's resources, pick lists, undo manager, header, design settings, defaults, attachments and
 * surfaces. It also offers invalidation, view refresh, the read-only state and the modified flag.
 * It gives the active horizon, EBS lead-in queries, hole type names and controls for SubMS mode on
 * LII loggers.
 */
using System;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;
using Galmevo.RMLibrary;
using QuateLio;

namespace Galmevo.CommonDesign {
  public interface IBlastContext : IBaseBlastContext {
    RMSelectorMgr           Resources                         { get; set; }
    RMPickListMgr           PickLists                         { get; set; }
    /// <summary>
    /// The undo manager and the context objects below have getters only, so they can't be replaced
    /// through this interface.
    /// </summary>
    IUndoManager            UndoManager                       { get; }
    IBlastHeaderContext     BlastHeader                       { get; }
    IBaseDesignContext      BaseDesignData                    { get; }
    ISPDesignContext        SPDesignData                      { get; }
    IDefaultsContext        SPDefaultValues                   { get; }
    IAttachmentsContext     FileAttachments                   { get; }
    IFileHeader             FileHeader                        { get; }
    ISurfaceMgr             SurfaceMgr                        { get; }

	void Invalidate(IInvalidationSet mask);
	String FileName { get; }
    void RefreshViews();
    bool Readonly { get; }
    void SetModified();

	int ActiveHorizon { get; set; }
	int HorizonCalculationMask { get; set; }

	/// <summary>
	/// Use GetLastEBSLeadinID with IsEBSLeadinInUse to look up lead-in IDs by number.
	/// </summary>
	int GetLastEBSLeadinID();
	bool IsEBSLeadinInUse(int id);
    bool IsEBSLIILeadinInUse();
    bool IsEBSNoneLIILeadinInUse();

    double HoleTargetRadius { get; set; }
    double VisualiseToTime { get; set; }
    string[] HoleTypeNames { get; }
    bool DoSubMSLIILoggersExist();
    /// <summary>
    /// DoSubMSLIILoggersExist tells whether any LII logger has SubMS mode before this clears it
    /// from all of them.
    /// </summary>
    void RemoveSubMSModeForAllLIILoggers();

    //the z-Axis scale factor 
    double ZDirection { get; }
  }
}
