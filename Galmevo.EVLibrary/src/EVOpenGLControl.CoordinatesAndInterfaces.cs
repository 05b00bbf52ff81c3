/*
 * Keeps two coordinate spaces in step: world positions held as double-precision T3DVector, and
 * float OpenGL positions measured from _CoordinateOrigin. Projection and unprojection go through
 * the cached _ModelViewMatrix, _ProjectionMatrix and _ViewportMatrix, so they are only as current
 * as the last ProjectionChanged. "Screen" methods use a top-left origin and "GLScreen" methods a
 * bottom-left one, and each converts by subtracting from Height. GetViewObjects fills the object
 * lists that the render methods walk and resets the origin, so Update must run before drawing when
 * the owner reports changes. The file also holds stencil-mask helpers, print scaling for the
 * printing interfaces, and no-op edit-view members.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Text;
using System.Windows.Forms;
using System.Collections.Generic;
using OpenTK;
using OpenTK.Graphics.OpenGL;
using System.Timers;
using System.Diagnostics;

using QuateLio;

using Calnoza.Utils;
using DevExpress.Utils;
using DevExpress.XtraBars;
using Galmevo.EVLibrary;
using DevExpress.Printing;
using DevExpress.XtraPrinting;
using System.Reflection;
using DevExpress.XtraPrinting.Control;
using DevExpress.XtraEditors.Repository;
using static Galmevo.EVLibrary.EVOpenGLControl;
using static System.Windows.Forms.VisualStyles.VisualStyleElement;

namespace Galmevo.EVLibrary
{
  public partial class EVOpenGLControl : GLControl, IEditView, IDataView, IScalePrintViewport, IPrintable
  {
    #region Public Methods

    /// <summary>
    /// Tessellates a simple polygon and draws it as filled immediate-mode triangles in the current
    /// GL colour state, with coordinates taken relative to Origin.
    /// </summary>
    public void DrawFilledPolygon(List<T3DVector> coords, Color fillColor)
    {
      OpenTK.Vector3[] OTKCoords = new OpenTK.Vector3[coords.Count];
      List<int> Indices;
      OpenGLPolygonTessellatorLibTess helper;


      // A clockwise input is written into the array back to front, so the tessellator always
      // receives counter-clockwise vertices; for example A,B,C clockwise is stored as C,B,A.
      if (EVGeometricAlgor.PoylgonIsClockwise(coords))
      {
        for (int i = 0; i < coords.Count; i++)
          OTKCoords[coords.Count - i - 1] = new OpenTK.Vector3(
              (float)(coords[i].X - Origin.X),
              (float)(coords[i].Y - Origin.Y),
              (float)(coords[i].Z - Origin.Z));
      }
      else
      {
        for (int i = 0; i < coords.Count; i++)
          OTKCoords[i] = new OpenTK.Vector3(
              (float)(coords[i].X - Origin.X),
              (float)(coords[i].Y - Origin.Y),
              (float)(coords[i].Z - Origin.Z));
      }

      helper = new OpenGLPolygonTessellatorLibTess();
      // If triangulation fails, nothing is drawn and no GL state is changed.
      if (helper.Triangulate(OTKCoords))
      {
        Indices = helper.Indices;
        // Indices refer to the tessellator's own vertex array, so the local array is replaced
        // before the indices are used.
        OTKCoords = helper.Vertices;

        GL.Color3(fillColor);
        GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Fill);
        // Every three consecutive indices form one triangle.
        GL.Begin(PrimitiveType.Triangles);
        foreach (int index in Indices)
          GL.Vertex3(OTKCoords[index]);
        GL.End();
      }
    }
    #endregion

    #region Private and Protected Methods

    /// <summary>
    /// Draws each view object, optionally only selected ones (selectedOnly) and optionally skipping
    /// entities marked UnSelectable (notFrozen). When _RevDrawOrder is true it walks _ViewObjects,
    /// which GetViewObjects builds in reverse of the supplied order; otherwise it walks
    /// _RevViewObjects in supplied order.
    /// </summary>
    private void RenderData(Set<ViewObjectMode> mode, bool selectedOnly, bool notFrozen)
    {
      ClearSelectNames();
      if (_RevDrawOrder)
      {
        foreach (EVBaseViewObject obj in _ViewObjects)
        {
          if (!selectedOnly || obj.Entity.Selected)
          {
            if (!notFrozen || !obj.Entity.UnSelectable)
              obj.Draw(mode);
          }
        }
      }
      else
      {
        foreach (EVBaseViewObject obj in _RevViewObjects)
        {
          if (!selectedOnly || obj.Entity.Selected)
          {
            if (!notFrozen || !obj.Entity.UnSelectable)
              obj.Draw(mode);
          }
        }
      }
    }


    /// <summary>
    /// Same traversal and filters as RenderData, but each object is drawn through its picking path.
    /// </summary>
    private void RenderDataForPicking(bool selectedOnly, bool notFrozen)
    {
      ClearSelectNames();
      if (_RevDrawOrder)
      {
        foreach (EVBaseViewObject obj in _ViewObjects)
        {
          if (!selectedOnly || obj.Entity.Selected)
          {
            if (!notFrozen || !obj.Entity.UnSelectable)
              obj.DrawForPicking();
          }
        }
      }
      else
      {
        foreach (EVBaseViewObject obj in _RevViewObjects)
        {
          if (!selectedOnly || obj.Entity.Selected)
          {
            if (!notFrozen || !obj.Entity.UnSelectable)
              obj.DrawForPicking();
          }
        }
      }
    }


    /// <summary>
    /// Draws every object, grouping consecutive accelerated objects into batches that share
    /// batchSize through DrawFast. For example, with objects A and B on layer 1 and C on layer 2,
    /// all of one type, A and B form one batch, which is closed through B before C starts a new
    /// one.
    /// </summary>
    private void RenderDataFast(Set<ViewObjectMode> mode)
    {
      EVBaseViewObject fastObj = null;
      int batchSize = 0;

      ClearSelectNames();
      if (_RevDrawOrder)
      {
        foreach (EVBaseViewObject obj in _ViewObjects)
        {
          if (fastObj != null)
            if (fastObj.Entity.Layer != obj.Entity.Layer || !fastObj.GetType().IsAssignableFrom(obj.GetType()))
            {
              fastObj.CloseDrawFast(ref batchSize);
              batchSize = 0;
            }
          if (obj.AccelerateDraw())
          {
            obj.DrawFast(mode, ref batchSize);
            fastObj = obj;
          }
          else
          {
            // An object that cannot be accelerated is drawn normally and the batch tracking is
            // reset.
            obj.Draw(mode);
            fastObj = null;
            batchSize = 0;
          }
        }
        // Closes the last open batch, which the loop leaves pending.
        if (fastObj != null) fastObj.CloseDrawFast(ref batchSize);
      }
      else
      {
        foreach (EVBaseViewObject obj in _RevViewObjects)
        {
          if (fastObj != null)
            if (fastObj.Entity.Layer != obj.Entity.Layer || !fastObj.GetType().IsAssignableFrom(obj.GetType()))
            {
              fastObj.CloseDrawFast(ref batchSize);
              batchSize = 0;
            }
          if (obj.AccelerateDraw())
          {
            obj.DrawFast(mode, ref batchSize);
            fastObj = obj;
          }
          else
          {
            obj.Draw(mode);
            fastObj = null;
            batchSize = 0;
          }
        }
        if (fastObj != null) fastObj.CloseDrawFast(ref batchSize);
      }
    }


    /// <summary>
    /// Both edges count as inside, so a point on Right or Bottom passes, unlike Rectangle.Contains.
    /// </summary>
    private bool PointInRectangle(Point p, Rectangle rect)
    {
      return p.X >= rect.Left && p.Y >= rect.Top && p.X <= rect.Right && p.Y <= rect.Bottom;
    }


    /// <summary>
    /// Compares the absolute cosine of the angle with 1, so opposite directions also count as
    /// parallel. For example (1,0,0) and (-2,0,0) give dot -2 over length product 2, |d| = 1, so
    /// the result is true. A zero-length vector always returns false.
    /// </summary>
    public bool IsParallel(Vector3 v1, Vector3 v2, double tol)
    {
      double l1 = v1.Length * v2.Length;
      if (l1 == 0) return false;
      double d = System.Math.Abs(Vector3.Dot(v1, v2) / l1);
      return System.Math.Abs(d - 1) < tol;
    }

    /// <summary>
    /// Recentres the view on the midpoint of the data extents while keeping the current view
    /// direction and eye distance.
    /// </summary>
    private void CentreData()
    {
      // The eye offset is captured before CentreView moves, so the eye can be shifted by the same
      // vector afterwards.
      Vector3 viewDir = _Viewport.CentreView - _Viewport.EyePoint;
      UpdateExtents();

      _Viewport.CentreView = new Vector3(
        (float)(_DataExtents.MinX + _DataExtents.MaxX) / 2,
        (float)(_DataExtents.MinY + _DataExtents.MaxY) / 2,
        (float)(_DataExtents.MinZ + _DataExtents.MaxZ) / 2);
      _Viewport.EyePoint = _Viewport.CentreView + viewDir;
      ProjectionChanged();
    }


    /// <summary>
    /// Turns a rectangle dragged in any direction into one with non-negative size. (-1,-1) marks an
    /// unset rectangle and is left alone.
    /// </summary>
    private void NormaliseRect(ref Rectangle r)
    {
      if (r.X == -1 && r.Y == -1) return;

      if (r.Width < 0)
      {
        // For example X=100 and Width=-30 become Width=30 and X=70, so X is the left edge again.
        r.Width = -r.Width;
        r.X = r.Left - r.Width;
      }
      if (r.Height < 0)
      {
        r.Height = -r.Height;
        r.Y = r.Top - r.Height;
      }
    }



    /// <summary>
    /// View objects are disposed only on explicit disposal, not from the finalizer path.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        foreach (EVBaseViewObject obj in _ViewObjects) obj.Dispose();
        _ViewObjects.Clear();
      }

      base.Dispose(disposing);
    }


    /// <summary>
    /// Releases GL-side resources of the objects, the display-list block and the texture provider;
    /// GL calls like these act on the current GL context.
    /// </summary>
    public void FreeGlResources()
    {
      foreach (EVBaseViewObject obj in _ViewObjects) obj.FreeGlResources();
      GL.DeleteLists(_DisplayListBase, _NumberDisplayLists);
      if (_TextureProvider != null) _TextureProvider.FreeGlResources();
    }


    /// <summary>
    /// Rebuilds both object lists from the data owner, freeing the GL resources of the previous
    /// objects first.
    /// </summary>
    private void GetViewObjects()
    {
      _RevViewObjects.Clear();
      foreach (EVBaseViewObject obj in _ViewObjects) obj.FreeGlResources();
      _ViewObjects.Clear();
      // Without an owner, both lists are left empty and the projection is not updated.
      if (_Owner == null) return;
      // An assigned _GetCoordinateOrigin delegate overrides the owner's origin; likewise
      // _GetViewObjects overrides the owner's object list below.
      if (_GetCoordinateOrigin == null)
        _CoordinateOrigin = _Owner.CoordinateOrigin();
      else
        _CoordinateOrigin = _GetCoordinateOrigin();

      if (_GetViewObjects != null)
      {
        // Null entries from either source are skipped.
        foreach (EVBaseViewObject obj in _GetViewObjects(this))
          if (obj != null) _RevViewObjects.Add(obj);
      }
      else
      {
        foreach (EVBaseViewObject obj in _Owner.ViewObjects(this))
          if (obj != null) _RevViewObjects.Add(obj);
      }
      // _ViewObjects is filled as the exact reverse of _RevViewObjects.
      for (int i = _RevViewObjects.Count - 1; i > -1; i--)
        _ViewObjects.Add(_RevViewObjects[i]);
      ProjectionChanged();
    }

    #endregion

    #region Event Handlers

    /// <summary>
    /// Runs on each timer elapse. It does nothing unless a SynchronizingObject is set, which makes
    /// the handler run on that object's thread. Each tick lowers _FlashState, restarts the timer
    /// and repaints until the count reaches zero.
    /// </summary>
    private void OnFlashTimer(object source, ElapsedEventArgs e)
    {
      if (_FlashTimer.SynchronizingObject == null) return;
      if (_FlashState > 0)
      {
        _FlashState--;
        _FlashTimer.Start();
        Invalidate();
      }
    }
    #endregion

    #region Public Properties

    [Browsable(false)]
    public Cursor ViewCursor { get { return Cursor; } set { Cursor = value; } }

    #endregion

    #region IEditView Members

    public bool SetMouseRefPoint(T3DVector refPoint)
    {
      return SetMouseRefPoint(refPoint, true);
    }

    /// <summary>
    /// Stores the reference point that GLScreenToWorld uses to choose a depth, and can move the
    /// system cursor to its projected position. It always returns true.
    /// </summary>
    public bool SetMouseRefPoint(T3DVector refPoint, bool moveCursor)
    {
      _ReferencePoint.AssignData(refPoint);
      Point pt;
      WorldToScreen(refPoint.X, refPoint.Y, refPoint.Z, out pt);
      // WorldToScreen gives client coordinates with a top-left origin; PointToScreen turns them
      // into desktop coordinates for Cursor.Position.
      if (moveCursor) Cursor.Position = PointToScreen(pt);
      return true;
    }


    public void FlashMouseLocation(T3DVector coords)
    {
      // A request made while a flash is still counting down is ignored.
      if (_FlashState > 0) return;
      // Three ticks of OnFlashTimer, each with a repaint, follow before the flash ends.
      _FlashState = 3;
      _FlashCoords.AssignData(coords);
      Invalidate();
      _FlashTimer.Start();
    }


    public void InitialiseMouseReference()
    {
      _ReferencePoint.AssignData(_CoordinateOrigin);
    }


    /// <summary>
    /// Returns the raw gluProject result: window X, Y measured from the bottom and depth in Z, with
    /// no clamping and no visibility check.
    /// </summary>
    public Vector3 WorldToScreen(double x, double y, double z)
    {
      Vector3 initial, result;
      initial = new Vector3((float)(x - _CoordinateOrigin.X), (float)(y - _CoordinateOrigin.Y), (float)(z - _CoordinateOrigin.Z));
      OpenGLHelperClass.gluProject(initial, _ModelViewMatrix, _ProjectionMatrix, _ViewportMatrix, out result);
      return result;
    }


    /// <summary>
    /// Projects to top-left screen coordinates and reports whether the window depth lies between
    /// -0.01 and 1. The outputs are set even when it returns false.
    /// </summary>
    public bool WorldToScreen(double x, double y, double z, out float xs, out float ys)
    {
      Vector3 initial, result;
      initial = WorldToVector3(x, y, z);
      OpenGLHelperClass.gluProject(initial, _ModelViewMatrix, _ProjectionMatrix, _ViewportMatrix, out result);

      // Clamping to half of Int32.MaxValue keeps later integer conversion of far-off projections
      // in range.
      if (result.X > 0) xs = System.Math.Min(result.X, Int32.MaxValue / 2);
      else xs = System.Math.Max(result.X, -Int32.MaxValue / 2);
      // Y is flipped to a top-left origin; the clamp is narrowed by Height so the subtracted
      // result stays in range. For example result (50,30,0.5) with Height 400 gives xs=50, ys=370
      // and true.
      if (result.Y > 0) ys = Height - System.Math.Min(result.Y, Int32.MaxValue / 2 - Height);
      else ys = Height - System.Math.Max(result.Y, -Int32.MaxValue / 2 + Height);
      return (result.Z <= 1) && (result.Z >= -0.01);
    }


    public bool WorldToGLScreen(T3DVector vect, out float xs, out float ys)
    {
      bool result = WorldToScreen(vect.X, vect.Y, vect.Z, out xs, out ys);
      // Undoes the flip, giving bottom-left GL window coordinates.
      ys = Height - ys;
      return result;
    }


    public Point WorldToScreen(T3DVector p)
    {
      float xs, ys;
      WorldToScreen(p.X, p.Y, p.Z, out xs, out ys);
      return new Point(ConvertToInt32(xs, true), ConvertToInt32(ys, true));
    }


    public bool WorldToScreen(T3DVector coords3D, out float xs, out float ys)
    {
      return WorldToScreen(coords3D.X, coords3D.Y, coords3D.Z, out xs, out ys);
    }

    public bool WorldToGLScreen(T3DVector vect, out Point point)
    {
      float xs, ys;
      bool result = WorldToScreen(vect.X, vect.Y, vect.Z, out xs, out ys);
      // System.Convert.ToInt32 throws on values outside the int range, so such points return false
      // with an empty Point.
      if (!result || System.Math.Abs(xs) > Int32.MaxValue || System.Math.Abs(ys) > Int32.MaxValue)
      {
        point = new Point();
        return false;
      }

      point = new Point(System.Convert.ToInt32(xs), this.Height - System.Convert.ToInt32(ys));
      return result;
    }


    public bool WorldToGLScreen(double x, double y, double z, out Point point)
    {
      float xs, ys;
      bool result = WorldToScreen(x, y, z, out xs, out ys);
      // An empty Point is returned when the depth test fails.
      if (result)
        point = new Point(ConvertToInt32(xs, true), Height - ConvertToInt32(ys, true));
      else
        point = new Point();
      return result;
    }


    public bool WorldToGLScreen(double x, double y, double z, out float xs, out float ys)
    {
      bool result = WorldToScreen(x, y, z, out xs, out ys);
      ys = Height - ys;
      return result;
    }


    public bool WorldToScreen(double x, double y, double z, out Point point)
    {
      float xs, ys;
      bool result = WorldToScreen(x, y, z, out xs, out ys);
      point = new Point(ConvertToInt32(xs, true), ConvertToInt32(ys, true));
      return result;
    }



    /// <summary>
    /// Takes bottom-left GL window coordinates and returns the world point on a plane facing the
    /// viewer. In perspective the plane passes at the reference point's depth; in orthographic view
    /// it passes through the reference point, or through CentreView when that point is near zero.
    /// </summary>
    public void GLScreenToWorld(int xs, int ys, out double x, out double y, out double z)
    {
      Vector3 vp = new Vector3(xs, ys, 0);
      Vector3 Iv, Dv, Ep, pt, ptv;
      float d;

      if (_Viewport.Perspective)
      {
        // Window depth 0 unprojects to the near clipping plane.
        OpenGLHelperClass.gluUnProject(xs, ys, (float)0.0, _ModelViewMatrix, _ProjectionMatrix, _ViewportMatrix, out Iv);

        Dv = _Viewport.CentreView - _Viewport.EyePoint;
        Ep = Iv - _Viewport.EyePoint;
        ptv = new Vector3((float)(_ReferencePoint.X - _CoordinateOrigin.X), (float)(_ReferencePoint.Y - _CoordinateOrigin.Y), (float)(_ReferencePoint.Z - _CoordinateOrigin.Z)) -
            _Viewport.EyePoint;
        // d is the distance of the reference point from the eye, measured along the view
        // direction.
        d = Vector3.Dot(Dv, ptv) / Dv.Length;
        // A near-plane point lies NearClip along the view axis, so scaling its eye offset by
        // d/NearClip moves it onto the plane at depth d.
        Ep = Ep * ((float)d / (float)_Viewport.NearClip);
        x = _Viewport.EyePoint.X + Ep.X + _CoordinateOrigin.X;
        y = _Viewport.EyePoint.Y + Ep.Y + _CoordinateOrigin.Y;
        z = _Viewport.EyePoint.Z + Ep.Z + _CoordinateOrigin.Z;
      }
      else
      {
        OpenGLHelperClass.gluUnProject(xs, ys, (float)0.0, _ModelViewMatrix, _ProjectionMatrix, _ViewportMatrix, out Iv);
        pt = _ReferencePoint.MagnitudeSqr() < 0.1 ?     // the reference point can be arbitary
                                                        // if it is not set (is zero)
            new Vector3(_Viewport.CentreView)
            : WorldToVector3(_ReferencePoint);
        // Projects Iv along EyeLine onto the plane through pt. C is EyeLine·(Iv−pt), and
        // subtracting EyeLine·C/A removes that component. For example EyeLine (0,0,-1), pt (0,0,5)
        // and Iv (2,3,10) give A=1, C=-5 and the result (2,3,5).
        double A = _Viewport.EyeLine.LengthSquared;
        double B = -Vector3.Dot(_Viewport.EyeLine, pt);
        double C = Vector3.Dot(_Viewport.EyeLine, Iv) + B;
        Vector3 ptv3;
        ptv3 = new Vector3(
            (float)(Iv.X - _Viewport.EyeLine.X * C / A),
            (float)(Iv.Y - _Viewport.EyeLine.Y * C / A),
            (float)(Iv.Z - _Viewport.EyeLine.Z * C / A));
        // This branch adds _Viewport.WorldOrigin, not _CoordinateOrigin, to return to world
        // coordinates.
        x = ptv3.X + _Viewport.WorldOrigin.X;
        y = ptv3.Y + _Viewport.WorldOrigin.Y;
        z = ptv3.Z + _Viewport.WorldOrigin.Z;
      }
    }


    public void GLScreenToWorld(int xs, int ys, T3DVector position)
    {
      double x, y, z;
      GLScreenToWorld(xs, ys, out x, out y, out z);
      position.AssignValues(x, y, z);
    }


    public void ScreenToWorld(int xs, int ys, out double x, out double y, out double z)
    {
      // Converts a top-left Y to GL's bottom-left Y before unprojecting.
      GLScreenToWorld(xs, Height - ys, out x, out y, out z);
    }


    public void ScreenToWorld(int xs, int ys, T3DVector position)
    {
      double x, y, z;
      ScreenToWorld(xs, ys, out x, out y, out z);
      position.AssignValues(x, y, z);
    }


    public T3DVector ScreenToWorld(int xs, int ys)
    {
      double x, y, z;
      ScreenToWorld(xs, ys, out x, out y, out z);
      return new T3DVector(x, y, z);
    }


    public T3DVector ScreenToWorld(Point p)
    {
      return ScreenToWorld(p.X, p.Y);
    }


    /// <summary>
    /// Gives a GL-space point just off the near plane under a GL window position.
    /// </summary>
    public void GLScreenToClipPlane(int xs, int ys, out Vector3 v)
    {
      if (_Viewport.Perspective)
      {
        OpenGLHelperClass.gluUnProject(xs, ys, (float)0.0, _ModelViewMatrix, _ProjectionMatrix, _ViewportMatrix, out v);
        Vector3 pt = v - _Viewport.EyePoint;
        // Moves the point 1% further from the eye along its ray.
        v = pt * (float)1.01 + _Viewport.EyePoint;
      }
      else
      {
        OpenGLHelperClass.gluUnProject(xs, ys, (float)0.0, _ModelViewMatrix, _ProjectionMatrix, _ViewportMatrix, out v);
        // In orthographic view, the point is shifted by 0.0001 of EyeLine in the opposite
        // direction.
        v += -(float)0.0001 * (_Viewport.EyeLine);
      }
    }


    public void ScreenToViewPlane(int xs, int ys, T3DVector point)
    {
      double x, y, z;
      ScreenToViewPlane(xs, ys, out x, out y, out z);
      point.X = x;
      point.Y = y;
      point.Z = z;
    }
    /// <summary>
    /// Like GLScreenToWorld, but takes top-left Y and ignores the reference point. Perspective
    /// scales the ray to EyeDistance along the view axis; orthographic projects onto the plane
    /// through CentreView with normal EyeLine.
    /// </summary>
    public void ScreenToViewPlane(int xs, int ys, out double x, out double y, out double z)
    {
      ys = Height - ys;
      Vector3 iv, pt;
      if (_Viewport.Perspective)
      {
        OpenGLHelperClass.gluUnProject(xs, ys, (float)0.0, _ModelViewMatrix, _ProjectionMatrix, _ViewportMatrix, out iv);
        pt = iv - _Viewport.EyePoint;
        pt = pt * (float)_Viewport.EyeDistance / (float)_Viewport.NearClip;
        x = _Viewport.EyePoint.X + pt.X + _CoordinateOrigin.X;
        y = _Viewport.EyePoint.Y + pt.Y + _CoordinateOrigin.Y;
        z = _Viewport.EyePoint.Z + pt.Z + _CoordinateOrigin.Z;
      }
      else
      {
        OpenGLHelperClass.gluUnProject(xs, ys, (float)0.0, _ModelViewMatrix, _ProjectionMatrix, _ViewportMatrix, out iv);
        double A = _Viewport.EyeLine.LengthSquared;
        double B = -Vector3.Dot(_Viewport.EyeLine, _Viewport.CentreView);
        double C = Vector3.Dot(_Viewport.EyeLine, iv) + B;
        Vector3 ptv3;
        ptv3 = new Vector3(
            (float)(iv.X - _Viewport.EyeLine.X * C / A),
            (float)(iv.Y - _Viewport.EyeLine.Y * C / A),
            (float)(iv.Z - _Viewport.EyeLine.Z * C / A));
        x = ptv3.X + _CoordinateOrigin.X;
        y = ptv3.Y + _CoordinateOrigin.Y;
        z = ptv3.Z + _CoordinateOrigin.Z;
      }
    }


    /// <summary>
    /// Subtracting the origin in double before casting to float keeps precision. For example
    /// 500000.123 stored directly as a float would lose its fractional part, but a small offset
    /// from a nearby origin keeps it.
    /// </summary>
    public void WorldToVector3(T3DVector vect3D, ref Vector3 vect3)
    {
      vect3.X = (float)(vect3D.X - _CoordinateOrigin.X);
      vect3.Y = (float)(vect3D.Y - _CoordinateOrigin.Y);
      vect3.Z = (float)(vect3D.Z - _CoordinateOrigin.Z);
    }

    public Vector3 WorldToVector3(T3DVector vect3D)
    {
      return new Vector3(
        (float)(vect3D.X - _CoordinateOrigin.X),
        (float)(vect3D.Y - _CoordinateOrigin.Y),
        (float)(vect3D.Z - _CoordinateOrigin.Z));
    }

    public void WorldToVector3(double x, double y, double z, ref Vector3 vect3)
    {
      vect3.X = (float)(x - _CoordinateOrigin.X);
      vect3.Y = (float)(y - _CoordinateOrigin.Y);
      vect3.Z = (float)(z - _CoordinateOrigin.Z);
    }

    public Vector3 WorldToVector3(double x, double y, double z)
    {
      return new Vector3(
        (float)(x - _CoordinateOrigin.X),
        (float)(y - _CoordinateOrigin.Y),
        (float)(z - _CoordinateOrigin.Z));
    }

    /// <summary>
    /// Inverse of WorldToVector3: the origin is added back in double precision.
    /// </summary>
    public void Vector3ToWorld(Vector3 vect3, out double x, out double y, out double z)
    {
      x = vect3.X + _CoordinateOrigin.X;
      y = vect3.Y + _CoordinateOrigin.Y;
      z = vect3.Z + _CoordinateOrigin.Z;
    }

    public void Vector3ToWorld(Vector3 vect3, T3DVector vect3D)
    {
      vect3D.X = vect3.X + _CoordinateOrigin.X;
      vect3D.Y = vect3.Y + _CoordinateOrigin.Y;
      vect3D.Z = vect3.Z + _CoordinateOrigin.Z;
    }

    public T3DVector Vector3ToWorld(Vector3 vect3)
    {
      return new T3DVector(
        vect3.X + _CoordinateOrigin.X,
        vect3.Y + _CoordinateOrigin.Y,
        vect3.Z + _CoordinateOrigin.Z);
    }


    /// <summary>
    /// Switches to pixel coordinates with (0,0) at the bottom left, matching the GLScreen methods.
    /// Both matrices are pushed, and _2DMode records the state so that End2DGraphics must follow
    /// before the next call.
    /// </summary>
    public void Prepare2DGraphics()
    {
      GL.MatrixMode(MatrixMode.Projection);
      GL.PushMatrix();
      GL.LoadIdentity();
      GL.Ortho(0.0, this.Width, 0.0, this.Height, -1.0, 1.0);
      GL.MatrixMode(MatrixMode.Modelview);
      GL.PushMatrix();
      GL.LoadIdentity();
      // The nesting check only throws with a debugger attached; otherwise a repeated call goes
      // through.
      if (Debugger.IsAttached && _2DMode) throw new InvalidOperationException("Already in 2D mode");
      _2DMode = true;
    }


    public void End2DGraphics()
    {
      // Ends 2D mode through the END_2D_GRAPHICS_LIST display list; the debugger-only check
      // catches an End without a matching Prepare.
      GL.CallList(END_2D_GRAPHICS_LIST);
      if (Debugger.IsAttached && !_2DMode) throw new InvalidOperationException("Already cleared 2D mode");
      _2DMode = false;
    }

    public void ToggleGrid()
    {
      ShowGrid = !ShowGrid;
      Invalidate();
    }


    /// <summary>
    /// Grows the font by one point per call while it is below 24.
    /// </summary>
    public void IncreaseFontSize()
    {
      if (_TextPrintFont.Size < 24) //max size
      {
        _TextPrintFont = new Font(_TextPrintFont.FontFamily, _TextPrintFont.Size + 1f);
        Invalidate();
      }
    }


    /// <summary>
    /// Shrinks the font by one point per call while it is above 4.
    /// </summary>
    public void DecreaseFontSize()
    {
      if (_TextPrintFont.Size > 4) //min size
      {
        _TextPrintFont = new Font(_TextPrintFont.FontFamily, _TextPrintFont.Size - 1f);
        Invalidate();
      }
    }

    #endregion

    #region IDataView Members

    [Browsable(false),
    DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IEntityOwner DataOwner
    {
      get { return _Owner; }
      set { _Owner = value; }
    }


    [Browsable(false),
    DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ToolManager ToolManager
    {
      get { return _ToolManager; }
      set { _ToolManager = value; }
    }


    /// <summary>
    /// The owner decides from the mask whether the data changed. If it did, the object lists are
    /// rebuilt; a selection-only change just flags a redraw. The repaint itself waits for
    /// RefreshView.
    /// </summary>
    public void Update(IInvalidationSet mask)
    {
      _Update = _Owner.NeedsUpdate(mask);
      if (_Update)
      {
        GetViewObjects();
        _ReDraw = true;
      }
      else if (mask.IsInvalid(SPInvalidationSet.INVLD_SELECTION))
        _ReDraw = true;
    }


    public void InvalidateView()
    {
      Update(SPInvalidationSet.INVLD_ALL);
      Invalidate();
    }


    /// <summary>
    /// Repaints only if an earlier Update flagged a redraw, then clears both flags, so Update must
    /// come first.
    /// </summary>
    public void RefreshView()
    {
      if (_ReDraw) Invalidate();
      _ReDraw = false;
      _Update = false;
    }


    public void RefreshViewImmediate()
    {
      Invalidate();
    }


    /// <summary>
    /// Changing the eye angles recomputes the projection, repaints and notifies any
    /// _ViewportChanged subscriber.
    /// </summary>
    public void SetEyeAngles(double angle, double bearing)
    {
      _Viewport.UpdateEyePosition(angle, bearing);
      ProjectionChanged();
      Invalidate();
      _ViewportChanged?.Invoke(this);
    }


    public void GetEyeAngles(ref double angle, ref double bearing)
    {
      _Viewport.GetEyeAngles(out angle, out bearing);
    }


    /// <summary>
    /// Maps a world point to print space: its screen offset from the centre of the control, or from
    /// _PrinterScreenRect when a print region is set, is scaled by _PrintScale and added to the
    /// rectangle's centre. For example Width 800, x 500, scale 2 and rect 0..1000 give
    /// (500-400)*2+500 = 700. Width/2 is integer division.
    /// </summary>
    public Point WorldToRect(T3DVector coords, Rectangle rect)
    {
      float x, y;
      WorldToScreen(coords, out x, out y);
      if (_PrinterScreenRect.IsEmpty)
      {
        return new Point(
            Convert.ToInt32((x - this.Width / 2) * _PrintScale + (rect.Left + rect.Right) / 2),
            Convert.ToInt32((y - this.Height / 2) * _PrintScale + (rect.Top + rect.Bottom) / 2));
      }
      else
      {
        return new Point(
            Convert.ToInt32((x - (_PrinterScreenRect.Left + _PrinterScreenRect.Right) / 2) * _PrintScale + (rect.Left + rect.Right) / 2),
            Convert.ToInt32((y - (_PrinterScreenRect.Top + _PrinterScreenRect.Bottom) / 2) * _PrintScale + (rect.Top + rect.Bottom) / 2));
      }
    }


    /// <summary>
    /// Same mapping as WorldToRect for a point already in screen coordinates.
    /// </summary>
    public Point ScreenToRect(PointF ps, Rectangle rect)
    {
      if (_PrinterScreenRect.IsEmpty)
      {
        return new Point(
            Convert.ToInt32((ps.X - this.Width / 2) * _PrintScale + (rect.Left + rect.Right) / 2),
            Convert.ToInt32((ps.Y - this.Height / 2) * _PrintScale + (rect.Top + rect.Bottom) / 2));
      }
      else
      {
        return new Point(
            Convert.ToInt32((ps.X - (_PrinterScreenRect.Left + _PrinterScreenRect.Right) / 2) * _PrintScale + (rect.Left + rect.Right) / 2),
            Convert.ToInt32((ps.Y - (_PrinterScreenRect.Top + _PrinterScreenRect.Bottom) / 2) * _PrintScale + (rect.Top + rect.Bottom) / 2));
      }
    }

    #endregion

    #region IScalePrintViewport Members

    [Browsable(false),
    DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Font TextPrintFont { get { return _PrinterFont; } set { _PrinterFont = value; } }


    /// <summary>
    /// Sets _PrintScale (print units per screen pixel) and _UserScale. converter is 1000 mm
    /// expressed in GraphicsUnit.Document units, which are 1/300 inch.
    /// </summary>
    public void SetPrintScale(double printScale, Size paperSize)
    {
      float converter = GraphicsUnitConverter.Convert(1000f, GraphicsUnit.Millimeter, GraphicsUnit.Document);

      if (printScale == 0) // we're scaling to fit page
      {
        // To fit the page, the aspect ratios decide the limiting side. For example paper 2000x1000
        // (ratio 2) and view 800x600 (ratio 1.33) give the height ratio 1000/600 ≈ 1.67; the
        // resulting width of 1333 fits within 2000.
        double pPaper = (double)paperSize.Width / (double)paperSize.Height;
        double pVP = (double)this.Width / (double)this.Height;
        _PrintScale = (pPaper < pVP) ?
          (double)paperSize.Width / (double)this.Width : (double)paperSize.Height / (double)this.Height;
        if (this.Width < this.Height)
          _UserScale = _Viewport.OrthoScale * converter / Width / DEFAULT_PRINT_SCALE;
        else
          _UserScale = _Viewport.OrthoScale * converter / Height / DEFAULT_PRINT_SCALE;
      }
      else
      {
        // With a fixed scale, _PrintScale is derived from OrthoScale over the shorter side of the
        // control.
        if (this.Width < this.Height)
          _PrintScale = _Viewport.OrthoScale * converter / this.Width / printScale;
        else
          _PrintScale = _Viewport.OrthoScale * converter / this.Height / printScale;
        _UserScale = printScale;
      }
    }


    /// <summary>
    /// An empty screenRect clears the print region, so the mapping methods fall back to the whole
    /// control and keep the current scales. Otherwise the scale comes from the width ratio only.
    /// </summary>
    public void SetPrintRegion(Rectangle screenRect, Rectangle marginBounds, double scale)
    {
      _PrinterScreenRect = screenRect;
      if (!screenRect.IsEmpty)
      {
        _PrintScale = (double)(marginBounds.Width) / (double)(screenRect.Width);
        _UserScale = scale;
      }
    }


    [Browsable(false),
    DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public double UserScale
    {
      get { return _UserScale; }
    }


    [Browsable(false),
    DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public double PrintScale
    {
      get { return _PrintScale; }
    }


    [Browsable(false),
    DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public double ZRotateAngle {
      get {
        return _Viewport.GetZRotateAngle();
      }
    }

    /// <summary>
    /// Colours are converted to gray only when BlackAndWhite is set.
    /// </summary>
    public virtual Color CheckPrintColor(Color color)
    {
      if (BlackAndWhite)
        return QuateLio.Utilities.ColorToGray(color);
      else
        return color;
    }


    [Browsable(false),
    DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual bool UseLayerColor
    {
      get { return _UseLayerColor; }
      set { _UseLayerColor = value; }
    }
    #endregion

    #region Mask Operations

    public static void clearMask()
    {
      GL.Clear(ClearBufferMask.StencilBufferBit);
    }


    /// <summary>
    /// Colour and depth writes are turned off, and every fragment drawn next writes maskvalue into
    /// the stencil buffer, because the test always passes and all outcomes replace.
    /// </summary>
    public static void beginMask(int maskvalue)
    {
      GL.ColorMask(false, false, false, false);
      GL.DepthMask(false);
      GL.Enable(EnableCap.StencilTest);
      GL.StencilFunc(StencilFunction.Always, maskvalue, UInt32.MaxValue);
      GL.StencilOp(StencilOp.Replace, StencilOp.Replace, StencilOp.Replace);
    }


    /// <summary>
    /// Restores colour and depth writes and stops stencil updates. The stencil test stays enabled.
    /// </summary>
    public static void endMask()
    {
      GL.StencilOp(StencilOp.Keep, StencilOp.Keep, StencilOp.Keep);
      GL.ColorMask(true, true, true, true);
      GL.DepthMask(true);
    }


    /// <summary>
    /// From here, only fragments whose stencil value equals maskvalue are drawn. The sequence is
    /// clearMask, beginMask, draw the shape, endMask, activateMask, draw the clipped content, then
    /// disableMask.
    /// </summary>
    public static void activateMask(int maskvalue)
    {
      GL.Enable(EnableCap.StencilTest);
      GL.StencilFunc(StencilFunction.Equal, maskvalue, UInt32.MaxValue);
    }


    public static void disableMask()
    {
      GL.Disable(EnableCap.StencilTest);
    }
    #endregion

    #region IEditView Members

    public void AcceptChanges()
    {
      // does nothing for views
    }

    [Browsable(false)]
    public bool CreatesIntersectedBricks { get { return false; } }


    public bool HasPropertyEditor()
    {
      return false;
    }

    /// <summary>
    /// Each read creates a new, empty UserControl.
    /// </summary>
    [Browsable(false)]
    public UserControl PropertyEditorControl { get { return new UserControl(); } }

    public void RejectChanges()
    {
      // does nothing for views
    }

    public void ShowHelp()
    {
    }

    public bool SupportsHelp()
    {
      return false;
    }
    #endregion

    #region IPrintable Members

    /// <summary>
    /// Keeps the printing system and link that the print code uses.
    /// </summary>
    public void Initialize(PrintingSystemBase ps, LinkBase link)
    {
      _PrintingSystem = ps;
      _PrintableComponentLink = link;
    }

    /// <summary>
    /// This method takes parameters, so it is the interface method, not the object finalizer.
    /// </summary>
    public void Finalize(PrintingSystemBase ps, LinkBase link)
    {
    }

    #endregion
  }
}
