/*
 * Draws a two-point line entity and handles its picking, selection grips, stretch and drag
 * previews, extents and snapping. Grip index 0 stands for the start coordinate and 1 for the end,
 * both when stretching and when joining. Draw sets the layer colour, and DrawLine applies the
 * layer line style and weight and then restores the style and a width of 1. Snapping finds the
 * nearest point on the segment in screen space and carries its parameter back to world
 * coordinates.
 */
using System.Drawing;
using OpenTK.Graphics.OpenGL;
using Calnoza.Utils;



namespace Galmevo.EVLibrary
{
    public class EVSimpleLineViewObj : EVBaseViewObject, IViewObject
    {
        Entities.SimpleLineClass _SimpleLine => (Entities.SimpleLineClass)Entity;

        public EVSimpleLineViewObj(Entities.SimpleLineClass circle, IDataView viewer)
        {
            Entity = circle;
            Viewer = viewer;
        }

        public override void DrawForPicking()
        {
            // Lines on frozen layers draw nothing for picking; otherwise the select name is set
            // before the two vertices so hits map back to this object.
            if (!Layer.Frozen)
            {
                glControl.AddSelectName(this);

                GL.Begin(PrimitiveType.Lines);

                GL.Vertex3(glControl.WorldToVector3(_SimpleLine.StartCoords));
                GL.Vertex3(glControl.WorldToVector3(_SimpleLine.EndCoords));

                GL.End();
            }
        }

        public override void Draw(Set<ViewObjectMode> mode)
        {
            // The colour comes from the layer colour, not from the entity's own colour.
            GL.Color3(glControl.GetColor(Layer.LayerColor));
            GL.LineWidth(1.0f);
            DrawLine();
        }

        public override void ShowSelection()
        {
            //Draw grips
            glControl.DrawGrip(_SimpleLine.StartCoords, Layer.Locked);
            glControl.DrawGrip(_SimpleLine.EndCoords, Layer.Locked);
        }

        public override void DrawStretchOutline(int gripIndex, T3DVector offset) //Draw outline for stretching
        {
            GL.Color3(glControl.GetColor(Layer.LayerColor));
            GL.LineWidth(1.0f);

            T3DVector DrawStart = new T3DVector(_SimpleLine.StartCoords);
            // Only the end that matches gripIndex is moved by offset; any other index draws the
            // line unchanged.
            if (gripIndex == 0)
                DrawStart.AddVector(offset);
            T3DVector DrawEnd = new T3DVector(_SimpleLine.EndCoords);
            if (gripIndex == 1)
                DrawEnd.AddVector(offset);

            GL.Begin(PrimitiveType.Lines);
            GL.Vertex3(glControl.WorldToVector3(DrawStart));
            GL.Vertex3(glControl.WorldToVector3(DrawEnd));
            GL.End();
        }

        public override void DrawDragOutline(T3DVector offset) //Draw outline for dragging
        {
            GL.Color3(glControl.GetColor(Layer.LayerColor));
            GL.LineWidth(1.0f);
            GL.Begin(PrimitiveType.Lines);
            GL.Vertex3(glControl.WorldToVector3(_SimpleLine.StartCoords + offset));
            GL.Vertex3(glControl.WorldToVector3(_SimpleLine.EndCoords + offset));
            GL.End();
        }

        public override void GetExtents(T3DRectPrism rect)
        {
            rect.Include(_SimpleLine.StartCoords);
            rect.Include(_SimpleLine.EndCoords);
        }

        public override bool Join(int mouseX, int mouseY, int targetGrip, ref T3DVector coords)
        {
            if (targetGrip == 0)
                coords.AssignData(_SimpleLine.StartCoords);
            else if (targetGrip == 1)
                coords.AssignData(_SimpleLine.EndCoords);
            else
            {
                Point pnt; //Screen coords
                glControl.WorldToScreen(_SimpleLine.StartCoords.X, _SimpleLine.StartCoords.Y, _SimpleLine.StartCoords.Z, out pnt);
                Point pnt2;
                glControl.WorldToScreen(_SimpleLine.EndCoords.X, _SimpleLine.EndCoords.Y, _SimpleLine.EndCoords.Z, out pnt2);
                T3DVector startCoords2 = new T3DVector(pnt.X, pnt.Y, 0);
                T3DVector endCoords2 = new T3DVector(pnt2.X, pnt2.Y, 0);
                T3DVector inScreenCoords = new T3DVector(mouseX, mouseY, 0);
                T3DVector shortest_pnt = new T3DVector(0, 0, 0);
                double closestApproach;
                // The out value is used as the segment parameter, so a value of 0.5 gives the
                // world midpoint of start and end; coords is passed as the closest-point output
                // and is then overwritten by the interpolation below.
                EVGeometricAlgor.FindClosestApproachSegment(inScreenCoords, startCoords2, endCoords2, coords, out closestApproach);
                coords.X = _SimpleLine.StartCoords.X +
                    closestApproach*
                    (_SimpleLine.EndCoords.X - _SimpleLine.StartCoords.X);
                coords.Y = _SimpleLine.StartCoords.Y +
                    closestApproach*
                    (_SimpleLine.EndCoords.Y - _SimpleLine.StartCoords.Y);
                coords.Z = _SimpleLine.StartCoords.Z +
                    closestApproach*
                    (_SimpleLine.EndCoords.Z - _SimpleLine.StartCoords.Z);
            }
            return true;
        }

        public override bool CanJoin(int grip, EVBaseViewObject movingObject) //Returns true if a simple line can join grip of another view object
        {
            return true;
        }

        void DrawLine()
        {
            glControl.SetLineStyle(Layer.LineStyle);
            GL.LineWidth(Layer.LineWeight);

            GL.Begin(PrimitiveType.Lines);
            // Vertices are sent relative to glControl.Origin by subtracting it from each world
            // coordinate.
            GL.Vertex3(_SimpleLine.StartCoords.X - glControl.Origin.X, _SimpleLine.StartCoords.Y - glControl.Origin.Y, _SimpleLine.StartCoords.Z - glControl.Origin.Z);
            GL.Vertex3(_SimpleLine.EndCoords.X - glControl.Origin.X, _SimpleLine.EndCoords.Y - glControl.Origin.Y, _SimpleLine.EndCoords.Z - glControl.Origin.Z);
            GL.End();
            glControl.ResetLineStyle();
            GL.LineWidth(1.0f);
        }
    }
}
