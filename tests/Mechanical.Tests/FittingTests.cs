/*
 * Checks how the hookup tool chooses among auto-fitting results, fills in route instances from the
 * catalog, and decides which elements it supports, along with how the cornering helper snapshots
 * and restores tool-state options. Tests that touch shared singletons (the catalog, the
 * persistence relationships, the elbow radius list and the thread culture) add what they need
 * inside try and undo it in finally, so later tests see the same starting state. The
 * route-instance tests go through one helper that builds a fixed 12 by 8 end size.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using Bentley.Building.Mechanical;
using Bentley.Building.Mechanical.Api;
using Bentley.Building.Mechanical.CommonHandler.EventConveyer;
using Bentley.Building.Mechanical.Components;
using Bentley.EC.Persistence;
using Bentley.ECObjects.Instance;
using OPMCommon;
using Xunit;

namespace Mechanical.Tests
{
    public class FittingTests
    {
        /// <summary>
        /// Builds a result around a new FITTING object with one PORT per argument, in the order
        /// given, each port's END_PREPARATION set from that argument; a call with no end
        /// preparations gives a fitting with no ports.
        /// </summary>
        static AutoFittingResult Result(BMdAutoFittingResult type, bool isAutoFitting, params string[] endPreps)
        {
            BMECObject fitting = new BMECObject(new ECInstance("FITTING"));
            foreach (string endPrep in endPreps)
            {
                ECInstance port = new ECInstance("PORT");
                port["END_PREPARATION"].StringValue = endPrep;
                fitting.Ports.Add(new Port("P", port));
            }
            return new AutoFittingResult(fitting, type, isAutoFitting);
        }

        [Fact]
        public void CompleteFittingNeedsAMaleTransitionAndOtherThanOneAutoFitting()
        {
            AutoFittingResult male = Result(BMdAutoFittingResult.ResultTransition, true, "HVAC_MALE_END");
            AutoFittingResult femaleEnd = Result(BMdAutoFittingResult.ResultTransitionToEnd, true, "HVAC_MALE_END", "HVAC_FEMALE_END");
            AutoFittingResult maleEnd = Result(BMdAutoFittingResult.ResultTransitionToEnd, true, "HVAC_FEMALE_END", "HVAC_MALE_END");
            AutoFittingResult notAuto = Result(BMdAutoFittingResult.ResultTransitionToEnd, false, "HVAC_FEMALE_END");

            // The only true case: an auto transition with a male end, an auto transition-to-end
            // whose ports run female then male, and a non-auto entry that must not count.
            Assert.True(HookupTool.full_anyCompleteFitting(new List<AutoFittingResult> { male, notAuto, maleEnd }));
            // Dropping the transition-to-end leaves a single auto-fitting, which is not enough.
            Assert.False(HookupTool.full_anyCompleteFitting(new List<AutoFittingResult> { male, notAuto }));
            // Two auto-fittings still fail when the transition-to-end's ports run male then
            // female, so port order matters here.
            Assert.False(HookupTool.full_anyCompleteFitting(new List<AutoFittingResult> { male, femaleEnd }));
            // Two auto transition-to-end results with no plain transition fail.
            Assert.False(HookupTool.full_anyCompleteFitting(new List<AutoFittingResult> { maleEnd, maleEnd }));
            Assert.False(HookupTool.full_anyCompleteFitting(new List<AutoFittingResult>()));
        }

        [Fact]
        public void FittingChoicesSplitAutoFittingsByTransition()
        {
            AutoFittingResult transition = Result(BMdAutoFittingResult.ResultTransition, true);
            AutoFittingResult toEnd = Result(BMdAutoFittingResult.ResultTransitionToEnd, true);
            AutoFittingResult notAuto = Result(BMdAutoFittingResult.ResultTransition, false);
            List<AutoFittingResult> results = new List<AutoFittingResult> { notAuto, transition, toEnd };

            // anyCompleteFitting returns the Object of the auto transition-to-end, and goodFitting
            // returns the auto transition; the leading non-auto entry is skipped even though it is
            // a transition.
            Assert.Same(toEnd.Object, HookupTool.anyCompleteFitting(results));
            Assert.Same(transition.Object, HookupTool.goodFitting(results));
            Assert.Null(HookupTool.anyCompleteFitting(new List<AutoFittingResult> { notAuto, transition }));
            // With no auto transition in the list, goodFitting gives null even though an auto
            // transition-to-end is present.
            Assert.Null(HookupTool.goodFitting(new List<AutoFittingResult> { Result(BMdAutoFittingResult.ResultTransitionToEnd, false), toEnd }));
        }

        [Fact]
        public void NetworkSystemsAgreeOnlyWhenAllAreHvac()
        {
            AutoFittingResult plant = Result(BMdAutoFittingResult.ResultTransition, true);
            // Only this result is moved to the PLANT discipline; the other results keep the
            // network-system info their constructor gives them.
            plant.Object.NetworkSysInfo = new NetworkSystemInfo(BMdDiscipline.PLANT);

            // A single result with default network info passes, adding the PLANT result makes it
            // fail, and an empty list passes.
            Assert.True(HookupTool.fullAnyResultHasGreaterThanOneNetworkSys(new List<AutoFittingResult> { Result(BMdAutoFittingResult.ResultTransition, true) }));
            Assert.False(HookupTool.fullAnyResultHasGreaterThanOneNetworkSys(new List<AutoFittingResult> { Result(BMdAutoFittingResult.ResultTransition, true), plant }));
            Assert.True(HookupTool.fullAnyResultHasGreaterThanOneNetworkSys(new List<AutoFittingResult>()));
        }

        /// <summary>
        /// Runs full_OnPassData on a fresh tool with end data of width 12 and depth 8, then returns
        /// the args so the caller can see which instance it ended up holding.
        /// </summary>
        static CreateRouteInstanceArgs PassData(BMdDiscipline discipline, ECInstance instance, string specification, string componentType)
        {
            CreateRouteInstanceArgs args = new CreateRouteInstanceArgs(new NetworkSystemInfo(discipline), instance);
            AutoAssemblyContext context = new AutoAssemblyContext { EndData = new BMechEndData { Width = 12, Depth = 8 }, Specification = specification, ComponentType = componentType };
            new HookupTool().full_OnPassData(new AutoAssembly(context), args);
            return args;
        }

        [Fact]
        public void HvacRouteInstanceTakesTheSpecMatchForItsShape()
        {
            ECInstance round = new ECInstance("DUCT");
            round["SPECIFICATION"].StringValue = "Spec";
            round["COMPONENT_SHAPE"].StringValue = "ROUND";
            round["MAIN_DIAMETER"].DoubleValue = 12;
            // Only the ROUND entry goes into the catalog, so the RECTANGULAR request below has
            // nothing to match.
            BMECApi.Instance.Catalog.Add(round);
            try
            {
                ECInstance roundInstance = new ECInstance("DUCT");
                roundInstance["COMPONENT_SHAPE"].StringValue = "ROUND";
                CreateRouteInstanceArgs matched = PassData(BMdDiscipline.HVAC, roundInstance, "Spec", "Branch");
                // On a match the catalog entry itself replaces the instance and takes the
                // component type, while the depth 8 still lands on the caller's instance as
                // MAIN_HEIGHT.
                Assert.Same(round, matched.Instance);
                Assert.Equal("Branch", round["COMPONENT_TYPE"].StringValue);
                Assert.Equal(8.0, roundInstance["MAIN_HEIGHT"].DoubleValue);

                ECInstance rectangular = new ECInstance("DUCT");
                rectangular["COMPONENT_SHAPE"].StringValue = "RECTANGULAR";
                // An empty component type is passed here so the last assertion can show that
                // COMPONENT_TYPE is then never created.
                CreateRouteInstanceArgs unmatched = PassData(BMdDiscipline.HVAC, rectangular, "Spec", "");
                Assert.Same(rectangular, unmatched.Instance);
                Assert.Equal("Spec", rectangular["SPECIFICATION"].StringValue);
                // Without a match the instance is kept, gets the specification, and takes the end
                // width 12 as MAIN_WIDTH.
                Assert.Equal(12.0, rectangular["MAIN_WIDTH"].DoubleValue);
                Assert.Null(rectangular.FindPropertyValue("COMPONENT_TYPE", true, false, false));
            }
            finally
            {
                BMECApi.Instance.Catalog.Remove(round);
            }
        }

        [Fact]
        public void PlantRouteInstanceIsUpdatedFromTheSpecAndFlaggedForGraphics()
        {
            ECInstance pipe = new ECInstance("PIPE");
            pipe["SPECIFICATION"].StringValue = "Plant";
            pipe["NOMINAL_DIAMETER"].DoubleValue = 12;
            pipe["SCHEDULE"].StringValue = "40";
            // The catalog entry starts with UPDATE_GRAPHICS false so the true read back later can
            // only come from the pass-data step.
            pipe["UPDATE_GRAPHICS"].NativeValue = false;
            BMECApi.Instance.Catalog.Add(pipe);
            try
            {
                ECInstance flagged = new ECInstance("PIPE");
                CreateRouteInstanceArgs args = PassData(BMdDiscipline.PLANT, flagged, "Plant", null);
                Assert.Same(flagged, args.Instance);
                Assert.Equal("40", flagged["SCHEDULE"].StringValue);
                // The PIPE copies the catalog schedule "40" and is flagged to update graphics.
                Assert.Equal(true, flagged["UPDATE_GRAPHICS"].NativeValue);

                ECInstance other = new ECInstance("VALVE");
                PassData(BMdDiscipline.PLANT, other, "Plant", null);
                Assert.Equal("Plant", other["SPECIFICATION"].StringValue);
                // A VALVE, which has no catalog entry, still gets the specification but no
                // UPDATE_GRAPHICS property at all.
                Assert.Null(other.FindPropertyValue("UPDATE_GRAPHICS", true, false, false));
            }
            finally
            {
                BMECApi.Instance.Catalog.Remove(pipe);
            }
        }

        [Fact]
        public void SupportsEquipmentAndAirHandlingUnitsOnly()
        {
            HookupTool tool = new HookupTool();
            // A class derived from AIR_HANDLING_UNIT; the plain BOX below is the control that
            // lacks this base.
            ECInstance unit = new ECInstance(new ECClass("ROOFTOP_UNIT", new ECClass("AIR_HANDLING_UNIT")));

            // HvacEquipment accepts any instance, while element type 2 accepts only the class
            // derived from AIR_HANDLING_UNIT.
            Assert.True(tool.SupportSpecification(BMdElementType.HvacEquipment, new ECInstance("BOX")));
            Assert.True(tool.SupportSpecification((BMdElementType)2, unit));
            Assert.False(tool.SupportSpecification((BMdElementType)2, new ECInstance("BOX")));
        }

        [Fact]
        public void PortSupportsRelatedFittingsWhenItHasAJoint()
        {
            ECInstance port = new ECInstance("PORT");
            ECRelationshipInstance joint = new ECRelationshipInstance("PORT_HAS_JOINT", port, new ECInstance("JOINT"));
            HookupTool tool = new HookupTool();
            // The joint relationship exists but is not yet stored, so the port does not count as
            // having one.
            Assert.False(tool.SupportsRelatedFittings(port));

            BMECApi.Instance.Persistence.Relationships.Add(joint);
            try
            {
                Assert.True(tool.SupportsRelatedFittings(port));
            }
            finally
            {
                BMECApi.Instance.Persistence.Relationships.Remove(joint);
            }
        }

        [Fact]
        public void CorneringHelperAppliesAnOptionAndRestoresTheSnapshot()
        {
            ToolStateInstanceContainer state = BMECApi.Instance.ToolStateInstanceContainer;
            FittingManager fittings = BMECApi.Instance.FittingManager;
            // Two radius types, so RadiusType index 1 means "Long"; the list is cleared in
            // finally.
            fittings.ElbowRadiusTypes.AddRange(new[] { "Short", "Long" });
            try
            {
                state.Set("AUTOFIT_CORNER_OPTION", "1");
                state.Set("AUTOFIT_BEND_RADIUS", "2.5");
                // A non-numeric bend radius factor, which the restore below writes back as "0".
                state.Set("AUTOFIT_BEND_RADIUS_FACTOR", "oops");
                state.Set("AUTOFIT_BEND_LENGTH_TO", "1");
                state.Set("AUTOFIT_BEND_LENGTH_AFTER", "2");
                state.Set("AUTOFIT_BEND_WELD", "true");
                state.Set("AUTOFIT_ELBOW_RADIUS", "Short");
                state.Set("AUTOFIT_ELBOW_ANGLE", "90");
                state.Set("AUTOFIT_ELBOW_PLACE_TRIM", "False");
                CorneringOptionsHelper helper = new CorneringOptionsHelper();

                helper.SetOptions(new ElbowCorneringOption { RadiusType = 1, StockElbow = StockElbowEnum.STOCKELBOW_45, PlaceTrimmed = true });
                // The elbow option switches the corner option to "0" and writes radius index 1 as
                // "Long", STOCKELBOW_45 as "45" and the trim flag as "True".
                Assert.Equal(new[] { "0", "Long", "45", "True" }, new[] { state["AUTOFIT_CORNER_OPTION"].Value, state["AUTOFIT_ELBOW_RADIUS"].Value, state["AUTOFIT_ELBOW_ANGLE"].Value, state["AUTOFIT_ELBOW_PLACE_TRIM"].Value });
                // Changed after the snapshot, so the restored "2.5" proves the helper puts back
                // its snapshot and does not keep the current value.
                state.Set("AUTOFIT_BEND_RADIUS", "9");

                helper.RestoreOptions();
                // The bend values come back as they stood before SetOptions, except that "oops"
                // turns into "0" and "true" into "True".
                Assert.Equal(new[] { "1", "2.5", "0", "1", "2", "True" }, new[] { state["AUTOFIT_CORNER_OPTION"].Value, state["AUTOFIT_BEND_RADIUS"].Value, state["AUTOFIT_BEND_RADIUS_FACTOR"].Value, state["AUTOFIT_BEND_LENGTH_TO"].Value, state["AUTOFIT_BEND_LENGTH_AFTER"].Value, state["AUTOFIT_BEND_WELD"].Value });

                // "Unknown" is not in the radius list, and after the restore below the radius
                // reads "Short", the first entry.
                state.Set("AUTOFIT_ELBOW_RADIUS", "Unknown");
                state.Set("AUTOFIT_ELBOW_ANGLE", "45");
                state.Set("AUTOFIT_ELBOW_PLACE_TRIM", "false");
                state.Set("AUTOFIT_CORNER_OPTION", "0");
                helper.SetOptions(new BendCorneringOption { Radius = 3 });
                Assert.Equal("1", state["AUTOFIT_CORNER_OPTION"].Value);
                helper.RestoreOptions();
                Assert.Equal(new[] { "0", "Short", "45", "False" }, new[] { state["AUTOFIT_CORNER_OPTION"].Value, state["AUTOFIT_ELBOW_RADIUS"].Value, state["AUTOFIT_ELBOW_ANGLE"].Value, state["AUTOFIT_ELBOW_PLACE_TRIM"].Value });

                state.Set("AUTOFIT_CORNER_OPTION", "2");
                // The snapshot taken here has corner option "2", and the later value "7" survives
                // RestoreOptions, so the restore does not put "2" back.
                helper.SetOptions(new BendCorneringOption());
                state.Set("AUTOFIT_CORNER_OPTION", "7");
                helper.RestoreOptions();
                Assert.Equal("7", state["AUTOFIT_CORNER_OPTION"].Value);
            }
            finally
            {
                fittings.ElbowRadiusTypes.Clear();
            }
        }

        [Fact]
        public void BendValuesRestoreOnACommaDecimalCulture()
        {
            ToolStateInstanceContainer state = BMECApi.Instance.ToolStateInstanceContainer;
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // A culture whose decimal separator is a comma, to check that a bend value written out
            // by the helper still uses a period; the old culture is restored in finally.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                state.Set("AUTOFIT_CORNER_OPTION", "1");
                state.Set("AUTOFIT_BEND_RADIUS", "0");
                // Puts the 1.5 radius in place through the option's overrides and not through the
                // state container, so the snapshot taken by SetOptions holds it.
                new BendCorneringOption { Radius = 1.5 }.SetOverrides();
                CorneringOptionsHelper helper = new CorneringOptionsHelper();

                helper.SetOptions(new ElbowCorneringOption());
                helper.RestoreOptions();

                // The value comes back as "1.5", not "1,5", under the comma culture.
                Assert.Equal("1.5", state["AUTOFIT_BEND_RADIUS"].Value);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
