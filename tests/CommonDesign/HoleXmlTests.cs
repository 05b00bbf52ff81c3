/*
 * Writes hole objects to XML with XmlExtendedWriter, reads them back with XmlExtendedReader and
 * checks that the copy matches the original. The first test covers one hole's design fields,
 * coordinates, loading decks, depth history and loading transactions. The second covers the
 * per-hole-type design defaults. A fresh BlastContext is built before each test and cleared after
 * it. Both this class and LoadingTests are in the "BaseBlastContext" collection, so xUnit runs
 * them one after the other while they share that static context.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using Calnoza.Utils.IO;
using Galmevo.CommonDesign;
using Galmevo.CommonDesign.Classes;
using Galmevo.EVLibrary;
using Galmevo.RMLibrary;
using Xunit;

namespace Tests.CommonDesign
{
    /// <summary>A hole of a blast with nothing drawn: what the program's holes add to BaseHole.</summary>
    [XSerializable]
    public class PlainHole : BaseHole
    {
        /// <summary>
        /// Every drawing and exception override returns null, Color.Empty or zero, and
        /// CalcPowderFactor returns false with both factors at 0. This lets the abstract BaseHole
        /// be created and serialised without any chart or viewer.
        /// </summary>
        public override Bitmap GetHoleDiagramBitmapStream(int aheight, int awidth, LoadingChartPrefs chartPrefs) => null;
        public override bool CalcPowderFactor(out double PF, out double excPF) { PF = excPF = 0; return false; }
        public override Color ExceptionColour(int exceptionMode) => Color.Empty;
        public override TextBlock GetExceptionLegendText(Color foreColor, Color backColor, int mode) => null;
        public override IViewObject GetExceptionViewObject(IDataView viewer, int exceptionType, bool showLabels) => null;
        public override void SetHoleException(int exceptionType) { }
    }

    /// <summary>A hole's design, loading and field measurements written to XML and read back.</summary>
    [Collection("BaseBlastContext")]
    public class HoleXmlTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so SetupTest runs before every test and
        /// Dispose clears the shared static context after it.
        /// </summary>
        public HoleXmlTests()
        {
            BlastContext.SetupTest();
        }

        public void Dispose()
        {
            BlastContext.Context = null;
        }

        /// <summary>
        /// Writes the value as the XML root into memory, rewinds the stream and reads the root
        /// back. The four types are used only to reach their assemblies, so the reader is given the
        /// library assemblies and the assembly that holds PlainHole. The final cast throws
        /// InvalidCastException if the root that comes back is of another type.
        /// </summary>
        private static T RoundTrip<T>(T value)
        {
            var stream = new MemoryStream();
            var writer = new XmlExtendedWriter(stream, Encoding.UTF8);
            writer.WriteRoot(value);
            // Flushing puts all written output into the stream before it is rewound and read.
            writer.Flush();
            // The reader starts at the stream's current position, which would otherwise be the end
            // of what was just written.
            stream.Position = 0;
            var reader = new XmlExtendedReader(stream);
            foreach (var asm in new[] { typeof(BaseHole), typeof(BaseResource), typeof(T3DVector), typeof(PlainHole) })
                reader.AddAssemblyClasses(asm.Assembly);
            return (T)reader.ReadRoot();
        }

        [Fact]
        public void HoleDesignAndLoadingReadBack()
        {
            var hole = new PlainHole { HoleID = "r1h3", Angle = 60, Bearing = 1.2, Length = 12, Diameter = 89 };
            hole.Coords = new T3DVector(100, 200, 50);
            hole.Loading.AssignData(LoadingTests.Loading());
            hole.Loading.Decks[0].Explosive = LoadingTests.Product("ANFO");
            // The new length 11.5 is checked twice after the round trip: as Length and as the
            // latest entry in DepthHistory.
            hole.SetLengthWithHistory(11.5, new DateTime(2024, 5, 1));
            hole.LoadingTransHistory.AddMeasurement(Guid.NewGuid(), new DateTime(2024, 5, 2), "LOADER", new DeckTransType(2, "chargeWeight", "70.5"));

            var read = RoundTrip(hole);

            // The ID was set as "r1h3" and is expected back in upper case.
            Assert.Equal("R1H3", read.HoleID);
            Assert.Equal(hole.Guid, read.Guid);
            Assert.Equal(60, read.Angle, 6);
            Assert.Equal(11.5, read.Length, 6);
            Assert.Equal(100, read.Coords.X, 6);
            Assert.Equal(50, read.Coords.Z, 6);
            Assert.Equal(new[] { "ANFO", "Emulsion" }, read.Loading.Decks.Select(d => d.Explosive.Name));
            // Weights are compared after rounding to 3 decimals, so any drift from numbers passed
            // through text does not fail the test.
            Assert.Equal(hole.Loading.Decks.Select(d => Math.Round(d.Weight, 3)), read.Loading.Decks.Select(d => Math.Round(d.Weight, 3)));
            Assert.Equal(11.5, read.DepthHistory.GetLatestMeasure(0), 6);
            var trans = read.LoadingTransHistory.Measurements().Single();
            Assert.Equal((2, "chargeWeight", "70.5", "LOADER"), (trans.PropertyDeck, trans.PropertyName, trans.PropertyValue, trans.SetBy));
        }

        [Fact]
        public void HoleTypeDefaultsReadBack()
        {
            var design = new HoleDesignData { Name = "Ring hole", HoleType = 2, Burden = 2.2 };
            design.Loading.AssignData(LoadingTests.Loading());
            var defaults = new HoleDesignDefaults();
            // The design is cloned into the slot for hole type 2, which matches its HoleType.
            defaults[2].AssignData(design, global::QuateLio.UndoManager.AssignDataType.Clone);

            var read = RoundTrip(defaults);

            // Every slot up to MAX_HOLE_TYPES comes back, not only the one that was filled.
            Assert.Equal(CDDefinitions.MAX_HOLE_TYPES, read.HoleTypes.Count);
            Assert.Equal("Ring hole", read[2].Name);
            Assert.Equal(2.2, read[2].Burden, 6);
            // Lengths from Loading(12): the 2 m top deck, and the variable deck holding the
            // remaining 10 m.
            Assert.Equal(new[] { 2.0, 10.0 }, read[2].Loading.Decks.Select(d => Math.Round(d.Length, 6)));
        }
    }
}
