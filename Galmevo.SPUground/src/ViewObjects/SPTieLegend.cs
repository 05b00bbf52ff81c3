/*
 * Draws the hole tie legend in two ways: on screen through the OpenGL control, and when printing
 * onto a GDI+ Graphics inside a given rectangle. Both paths get the eligible tie selectors from
 * GetSurfaceSelectors and draw one tie sample line per entry, with a centered caption under it. An
 * underground blast owner gets one entry per surface-only "IS," consumption resource, ordered by
 * total quantity and listing a count for each unit length; any other owner gets one entry per
 * surface selector. On-screen failures are logged at most once per sampling period, tracked in
 * shared static state that ResetErrorSampling clears, while print failures are logged every time.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Calnoza.Utils;
using Calnoza.WinForms;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;
using Galmevo.RMLibrary;
using Galmevo.SPUground.Classes;
using Galmevo.SPUground.Entities;
using System.Linq;
using Galmevo.SPUground.Properties;
using QuateLio;

namespace Galmevo.SPUground.ViewObjects
{
    /// <summary>
    /// The hole tie legend.
    /// </summary>
    public static class SPTieLegend
    {
        #region Static members

        /// <summary>
        /// The time between logging errors.  This is to limit the chance
        /// of a "flood" of errors being recorded.
        /// </summary>
        private static readonly TimeSpan ERROR_SAMPLING_PERIOD = TimeSpan.FromMinutes(15);

        /// <summary>
        /// Indicates when the last error was logged.
        /// </summary>
        private static DateTime? lastErrorLogged;

        /// <summary>
        /// Draws the legend for a hole ties
        /// </summary>
        /// <param name="owner">The owner of the entities.</param>
        /// <param name="openGLControl">The current openGL control</param>
        public static void DrawTieLegend(BaseEntityOwner owner, EVOpenGLControl openGLControl)
        {
            // The sample line is 120 pixels long and ends 10 pixels from the right edge; with a
            // 800 px wide control, pt1.X = 670 and pt2.X = 790, and the first row sits 10 px from
            // the Height edge.
            const int xStart = 10, xLength = 120;
            var yStart = openGLControl.Height - 10;
            var pt1 = new Point(openGLControl.Width - xLength - xStart, yStart);
            var pt2 = new Point(openGLControl.Width - xStart, yStart);
            try
            {
                // One SPTie and one view object serve every entry; only tie.Selector changes
                // before each DrawTie call, so each row is drawn with that row's selector.
                var mode = new Set<ViewObjectMode>(ViewObjectMode.Normal);
                var tie = new SPTie();
                var selectors = GetSurfaceSelectors();
                var lineWeight = 1.0f;
                // Uses the line weight of the layer with ID 8 when a layer manager and that layer
                // exist; otherwise it stays at 1.0.
                if (owner.LayerManager != null)
                {
                    var layer = owner.LayerManager.LayerByID(8);
                    if (layer != null)
                    {
                        lineWeight = layer.LineWeight;
                    }
                }
                var viewObj = new SPTieViewObj(tie, openGLControl, lineWeight);
                if (!(owner is SPUGBlast))
                {
                    // In this branch the owner is not an SPUGBlast, so the helper returns null,
                    // the condition below is true for every selector, consumption stays 0 and only
                    // the abbreviation is drawn.
                    var quantitiesByResourceKey = GetQuantitiesByResourceKey(owner);

                    foreach (var selector in selectors)
                    {
                        var consumption = 0.0;
                        // The "?? true" makes a null dictionary admit every selector, while a
                        // non-null one admits only keys it contains, with consumption set to their
                        // summed quantity.
                        if (quantitiesByResourceKey?.TryGetValue(selector.XRID, out consumption) ?? true)
                        {
                            tie.Selector = selector;
                            viewObj.DrawTie(mode, pt1, pt2);
                            // A positive consumption is prefixed as a count, for example 3 and
                            // "AB" give "3x AB".
                            var legendText = consumption > 0 ? $"{consumption}x {selector.Abbreviation}" : selector.Abbreviation;

                            // The caption is centered on the sample line: its X is the line
                            // midpoint minus half the measured text width, for example (670 + 790
                            // - 40) / 2 = 710 for 40 px of text.
                            var measure = openGLControl.MeasureString(legendText);
                            openGLControl.DrawString(legendText,
                                new Point((pt1.X + pt2.X - Convert.ToInt32(measure.Width)) / 2,
                                    yStart - 2),
                                Color.Black);
                            // Each row moves yStart by 34 (2 + 30 + 2), so with yStart 490 the
                            // next row is at 456; both line endpoints follow the new yStart.
                            yStart = yStart - 2 - 30 - 2;
                            pt1.Y = yStart;
                            pt2.Y = yStart;
                        }
                    }
                }
                else
                {
                    // For a blast, each resource gets a tie line followed by one caption row per
                    // distinct unit length.
                    var hts = GetConsumptionItems(owner as SPUGBlast);
                    // Keeps surface-only resources, groups them by ResourceKey and sorts the
                    // groups by total quantity, largest first; inside a group, items are ordered
                    // by UnitLength descending (null lengths last) and quantities are rounded up,
                    // so 2.3 is shown as 3.
                    var resources = (
                        from x in hts
                        where (x.Resource as ISResource)?.SurfaceOnly == true
                        group x by x.ResourceKey into groups
                        orderby groups.Sum(z => z.Quantity) descending
                        select new
                        {
                            key = groups.Key,
                            resource = groups.First().Payload as RMISSelector,
                            combinationGroup = groups.Select(z =>
                            new
                            {
                                length = (z.Resource as ISResource)?.UnitLength,
                                qty = (int)Math.Ceiling(z.Quantity)
                            }).OrderByDescending(z => z.length).ToList()
                        }
                        ).ToList();

                    foreach (var group in resources)
                    {
                        // When the first item's payload is not an RMISSelector, the selector is
                        // looked up by resource key instead.
                        var resource = group.resource ??
                                       BlastContext.Context.Resources.GetSelector(group.key, false);
                        // Only resources that appear among the surface selectors are drawn; others
                        // are skipped without moving yStart.
                        if (selectors.Contains(resource))
                        {
                            tie.Selector = resource;
                            viewObj.DrawTie(mode, pt1, pt2);
                            // A 2 px gap separates the tie line from its first caption row.
                            yStart = yStart - 2;

                            // Holds the measured height of the last caption row, reused after the
                            // loop as the gap before the next resource.
                            int height = 0;
                            foreach (var item in group.combinationGroup)
                            {
                                // A missing unit length leaves no length text, so the caption
                                // reads like "3x AB" instead of showing a count, a length and the
                                // abbreviation.
                                var text = item.length.HasValue ? " " + UnitsMgr.DisplayStrWithUnits(item.length.Value, UnitType.Length, "0.#") : null;
                                var legendText = $"{item.qty}x{text} {resource.Abbreviation}";
                                var measure = openGLControl.MeasureString(legendText);
                                height = Convert.ToInt32(measure.Height);
                                openGLControl.DrawString(legendText,
                                    new Point((pt1.X + pt2.X - Convert.ToInt32(measure.Width)) / 2,
                                        yStart),
                                    Color.Black);
                                yStart = yStart - height;
                                pt1.Y = yStart;
                                pt2.Y = yStart;
                            }
                            // An extra step of one text height separates this resource's captions
                            // from the next tie line.
                            yStart = yStart - height;
                            pt1.Y = yStart;
                            pt2.Y = yStart;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // An error is logged only if none has been logged yet or more than 15 minutes have
                // passed since the last one; drawing the red message below still happens on every
                // failure.
                var logTime = DateTime.Now;
                if (!lastErrorLogged.HasValue || logTime.Subtract(lastErrorLogged.Value) > ERROR_SAMPLING_PERIOD)
                {
                    AppUtils.LogSession(String.Format("An error occurred drawing the Hole Tie Legend:{0}{1}",
                        Environment.NewLine, ex));
                    lastErrorLogged = logTime;
                }

                // Render an error in the legend
                try
                {
                    // The message is right-aligned to the sample line's right end at the current
                    // row; any failure while drawing it is swallowed so the draw call never
                    // throws.
                    var measure = openGLControl.MeasureString(strResources.stErrorOccurredDrawingTieLegend);
                    openGLControl.DrawString(strResources.stErrorOccurredDrawingTieLegend,
                        new Point(pt2.X - Convert.ToInt32(measure.Width), yStart - 2),
                        Color.Red);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Prints the specified hole tie legend to the given graphics.
        /// </summary>
        /// <param name="owner">The owner of the entities.</param>
        /// <param name="gr">The graphics instance to draw the legend to.</param>
        /// <param name="rect">The rectangle area for the legend.</param>
        /// <param name="blackAndWhite">Indicates whether black and white mode is enabled.</param>
        /// <param name="lineWeight">
        /// The line weight to apply to the single hole tie type.
        /// </param>
        /// <param name="fontHeight">The height of text in the legend in document
        /// units.</param>
        public static void PrintTieLegend(BaseEntityOwner owner, Graphics gr, RectangleF rect, bool blackAndWhite,
            float lineWeight, float fontHeight)
        {
            try
            {
                // viewport is the number of document units in 1 mm, so the offsets below are 5 mm
                // from the top and 5 mm from the right edge.
                var viewport = DefaultReportViewport.MMToDocument(1f);
                var yStart = Convert.ToInt32(rect.Top + 5 * viewport);
                var xStart = Convert.ToInt32(5 * viewport);
                // xLength comes to 25 mm, so pt1.X = rect.Right - 30 mm and pt2.X = rect.Right - 5
                // mm, giving a 25 mm sample line.
                var xLength = 20 * viewport + xStart;
                var tie = new SPTie();
                var pt1 = new Point(Convert.ToInt32(rect.Right - xLength - xStart), yStart);
                var pt2 = new Point(Convert.ToInt32(rect.Right - xStart), yStart);
                var selectors = GetSurfaceSelectors();

                // The identity viewport carries the requested font height and the black-and-white
                // flag into PrintRender and the text drawing, and the using block disposes it
                // afterwards.
                using (var scaleViewport = new IdentityViewport())
                {
                    scaleViewport.TextPrintFont = new Font(scaleViewport.TextPrintFont.FontFamily, fontHeight);
                    scaleViewport.BlackAndWhite = blackAndWhite;

                    if (!(owner is SPUGBlast))
                    {
                        // As on screen, this owner is not an SPUGBlast, so the result is null and
                        // every surface selector is printed with only its abbreviation.
                        var quantitiesByResourceKey = GetQuantitiesByResourceKey(owner);

                        foreach (var selector in selectors)
                        {
                            var consumption = 0.0;
                            if (quantitiesByResourceKey?.TryGetValue(selector.XRID, out consumption) ?? true)
                            {
                                tie.Selector = selector;
                                tie.PrintRender(gr, scaleViewport, pt1, pt2, lineWeight);
                                var legendText = consumption > 0 ? $"{consumption}x {selector.Abbreviation}" : selector.Abbreviation;

                                SizeF size;
                                using (var brush = new SolidBrush(Color.Black))
                                {
                                    size = gr.MeasureString(legendText, scaleViewport.TextPrintFont);
                                    gr.DrawString(legendText, scaleViewport.TextPrintFont,
                                        brush, new PointF((pt1.X + pt2.X - Convert.ToInt32(size.Width)) / 2,
                                        yStart + Convert.ToInt32(viewport)));
                                }

                                // In print, Y grows as rows are added; each row advances by twice
                                // the caption height, leaving room for the line and its text.
                                yStart = yStart + Convert.ToInt32(size.Height * 2);
                                pt1.Y = yStart;
                                pt2.Y = yStart;
                            }
                        }
                    }
                    else
                    {
                        var hts = GetConsumptionItems(owner as SPUGBlast);
                        // Same grouping as on screen, except that quantities are not rounded up
                        // here and are printed as they are.
                        var resources = (
                            from x in hts
                            where (x.Resource as ISResource)?.SurfaceOnly == true
                            group x by x.ResourceKey into groups
                            orderby groups.Sum(z => z.Quantity) descending
                            select new
                            {
                                key = groups.Key,
                                resource = groups.First().Payload as RMISSelector,
                                combinationGroup = groups.Select(z =>
                                new
                                {
                                    length = (z.Resource as ISResource)?.UnitLength,
                                    qty = z.Quantity
                                }).OrderByDescending(z => z.length).ToList()
                            }
                            ).ToList();

                        foreach (var group in resources)
                        {
                            var resource = group.resource ??
                                           BlastContext.Context.Resources.GetSelector(group.key, false);
                            if (selectors.Contains(resource))
                            {
                                tie.Selector = resource;
                                tie.PrintRender(gr, scaleViewport, pt1, pt2, lineWeight);
                                int height = 0;

                                foreach (var item in group.combinationGroup)
                                {
                                    var text = item.length.HasValue ? " " + UnitsMgr.DisplayStrWithUnits(item.length.Value, UnitType.Length, "0.#") : null;
                                    var legendText = $"{item.qty}x{text} {resource.Abbreviation}";

                                    using (var brush = new SolidBrush(Color.Black))
                                    {
                                        var size = gr.MeasureString(legendText, scaleViewport.TextPrintFont);
                                        height = Convert.ToInt32(size.Height);

                                        gr.DrawString(legendText, scaleViewport.TextPrintFont,
                                            brush, new PointF((pt1.X + pt2.X - Convert.ToInt32(size.Width)) / 2,
                                            yStart + Convert.ToInt32(viewport)));
                                    }

                                    // Each caption row advances by its own measured height, and
                                    // one more height is added after the group to separate it from
                                    // the next resource.
                                    yStart = yStart + height;
                                    pt1.Y = yStart;
                                    pt2.Y = yStart;
                                }

                                yStart = yStart + height;
                                pt1.Y = yStart;
                                pt2.Y = yStart;
                            }
                        }

                    }

                }
            }
            catch (Exception ex)
            {
                // Unlike on-screen drawing, print errors are not sampled: every failure is logged
                // and nothing is drawn in place of the legend.
                AppUtils.LogSession(String.Format("An error occurred printing the Hole Tie Legend:{0}{1}",
                    Environment.NewLine, ex));
            }
        }

        /// <summary>
        /// Resets the error sampling timing.
        /// </summary>
        public static void ResetErrorSampling()
        {
            // Clearing the timestamp makes the next drawing error get logged at once, whatever the
            // time since the last one.
            lastErrorLogged = null;
        }
        /// <summary>
        /// Returns the blast's consumption entries whose resource key starts with "IS," and whose
        /// quantity is positive; entries with a null key are dropped.
        /// </summary>
        private static List<ConsumptionItem> GetConsumptionItems(SPUGBlast owner)
        {
            var items = owner.Consumption.Consumption.Values
                .Where(x => x.ResourceKey?.StartsWith("IS,") == true)
                .Where(x => x.Quantity > 0)
                .ToList();
            return items;
        }

        /// <summary>
        /// Gets the quantities by resource key.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <returns>The quantities by resource key, or null when the owner is not an underground blast.</returns>
        private static Dictionary<string, double> GetQuantitiesByResourceKey(BaseEntityOwner owner)
        {
            // For a blast, sums Quantity per ResourceKey over surface-only items, for example two
            // items of 2 and 1.5 under one key give 3.5; any other owner gets null.
            if (owner is SPUGBlast blast)
            {
                var dict = GetConsumptionItems(owner as SPUGBlast).Where(x => (x.Resource as ISResource)?.SurfaceOnly == true)
                    .GroupBy(x => x.ResourceKey)
                    .ToDictionary(x => x.Key, x => x.Sum(z => z.Quantity));
                return dict ?? new Dictionary<string, double>();
            }
            return null;
        }

        /// <summary>
        /// Gets the surface selectors sorted by abbreviation in descending order
        /// </summary>
        /// <returns>List&lt;RMISSelector&gt;.</returns>
        public static List<RMISSelector> GetSurfaceSelectors()
        {
            // Takes the first RMSelectorMgr.NUMBER_SURFITEMS selectors, then drops empty ones and
            // sorts the rest by abbreviation descending; this list also decides which blast
            // resources may appear in the legend.
            var result = BlastContext.Context.Resources.Selectors
                .Take(RMSelectorMgr.NUMBER_SURFITEMS)
                .Where(x => !x.IsEmpty())
                .OrderByDescending(x => x.Abbreviation)
                .ToList();
            return result;
        }
        #endregion
    }
}
