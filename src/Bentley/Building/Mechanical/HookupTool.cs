/*
 * Implements the element-set tool callbacks for a hookup command. It also holds helpers that judge
 * auto-fitting results and fill in route instances. The tool asks for an accept point, checks
 * fences, lets a drag begin placement and leaves reference locating to the system default. Cleanup
 * and restart both clear fitting state, and a restart then installs a fresh tool built from the
 * current one. The static helpers scan a list of AutoFittingResult objects, either for the first
 * match or for a condition over all of them. full_OnPassData copies end sizes and the
 * specification from the assembly context into the instance being created, with different steps
 * for HVAC and PLANT.
 */
using Bentley.Building.Mechanical.Api;
using Bentley.Building.Mechanical.Components;
using Bentley.Building.Mechanical.CommonHandler.EventConveyer;
using Bentley.DgnPlatformNET;
using Bentley.ECObjects.Instance;
using OPMCommon;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Bentley.Building.Mechanical
{
    partial class HookupTool : DgnElementSetTool
    {
        #region implemented abstract members
        protected override bool NeedAcceptPoint()
        {
            return true ;
        }
        protected override UsesFence WantFenceClip()
        {
            return UsesFence.Check ;
        }
        protected override bool AllowDragToBeginPlacement()
        {
            return true ;
        }
        protected override bool WantLocateRefFileClip()
        {
            return false ;
        }
        protected override RefLocateOption WantLocateReferences()
        {
            return RefLocateOption.SystemDefault ;
        }
        /// <summary>
        /// Returns Success and leaves the element unchanged.
        /// </summary>
        public override StatusInt OnElementModify(EditElementHandle el)
        {
            return StatusInt.Success;
        }
        #endregion
        protected override void OnCleanup()
        {
            ClearFittingState();
        }
        /// <summary>
        /// Fitting state is cleared before a new tool is constructed from this one and installed to
        /// take over.
        /// </summary>
        protected override void OnRestartTool()
        {
            ClearFittingState();
            HookupTool tool = new HookupTool(this);
            tool.InstallTool();
        }
        /// <summary>
        /// Returns true only when all of these hold: at least two results are auto-fittings, the
        /// last ResultTransition seen has HVAC_MALE_END as END_PREPARATION on its first port, and
        /// no ResultTransitionToEnd lacks that value on its last port. Results that are not
        /// auto-fittings are skipped. Example: a male transition plus a male-ended
        /// transition-to-end gives count 2 and true, while a single male transition gives count 1
        /// and false.
        /// </summary>
        public static bool full_anyCompleteFitting(List<AutoFittingResult> resultList)
        {
            int fittingCount = 0;
            bool maleEnd = false;
            foreach (AutoFittingResult r in resultList)
            {
                if (!r.IsAutoFitting)
                {
                    continue;
                }
                fittingCount++;
                if (BMdAutoFittingResult.ResultTransition == r.AutoFittingResultType)
                {
                    BMECObject obj1 = r.Object;
                    // Each ResultTransition overwrites the flag, so only the last one decides it.
                    maleEnd = "HVAC_MALE_END" == obj1.Ports[0].Instance["END_PREPARATION"].StringValue;
                }
                else if (BMdAutoFittingResult.ResultTransitionToEnd == r.AutoFittingResultType)
                {
                    BMECObject obj2 = r.Object;
                    int n = obj2.Ports.Count;
                    // The last port, at index Count - 1, is checked, and the first one without the
                    // male end returns false at once.
                    if ("HVAC_MALE_END" != obj2.Ports[n - 1].Instance["END_PREPARATION"].StringValue)
                    {
                        return false;
                    }
                }
            }
            // maleEnd can only be true after a counted transition, so true needs two or more
            // auto-fittings; an empty list gives false through maleEnd.
            return 1 != fittingCount && maleEnd;
        }
        /// <summary>
        /// Returns true when every result's network system is HVAC and false at the first one that
        /// is not; an empty list returns true.
        /// </summary>
        public static bool fullAnyResultHasGreaterThanOneNetworkSys(List<AutoFittingResult> resultList)
        {
            bool networkSame = true;

            foreach (AutoFittingResult r in resultList)
            {
                NetworkSystemInfo networkSysInfo = r.Object.NetworkSysInfo;
                if (BMdDiscipline.HVAC == networkSysInfo.DisciplineEnum)
                {
                    continue;
                }
                networkSame = false;
                break;
            }
            return networkSame;
        }
        /// <summary>
        /// Returns the object of the first auto-fitting result whose type is anything but
        /// ResultTransition, or null when there is none.
        /// </summary>
        public static BMECObject anyCompleteFitting(List<AutoFittingResult> resultList)
        {
            BMECObject best = null;
            foreach (AutoFittingResult r in resultList)
            {
                if (!r.IsAutoFitting)
                {
                    continue;
                }
                if (BMdAutoFittingResult.ResultTransition == r.AutoFittingResultType)
                {
                    continue;
                }
                best = r.Object;
                break;
            }
            return best;
        }
        /// <summary>
        /// Complement of anyCompleteFitting: the first auto-fitting that is a ResultTransition, or
        /// null for an empty list or no such result.
        /// </summary>
        public static BMECObject goodFitting(List<AutoFittingResult> resultList)
        {
            BMECObject best = null;
            foreach (AutoFittingResult r in resultList)
            {
                if (!r.IsAutoFitting)
                {
                    continue;
                }
                if (BMdAutoFittingResult.ResultTransition != r.AutoFittingResultType)
                {
                    continue;
                }
                best = r.Object;
                break;
            }
            return best;
        }
        public void full_OnPassData(object @object, CreateRouteInstanceArgs args)
        {
            AutoAssemblyContext context;
            BMECApi api = BMECApi.Instance;
            context = (@object as AutoAssembly).Context;
            IECInstance instance;

            Hashtable map ;
            ECInstanceList instanceList;
            NetworkSystemInfo networkSysInfo = args.NetworkSysInfo;
            instance = args.Instance;
            if (BMdDiscipline.HVAC == networkSysInfo.DisciplineEnum)
            {
                instance["MAIN_WIDTH"].DoubleValue = context.EndData.Width;
                instance["MAIN_HEIGHT"].DoubleValue = context.EndData.Depth;
                instance["MAIN_DIAMETER"].DoubleValue = context.EndData.Width;
                // The spec query runs only for a non-empty specification; otherwise the instance
                // keeps just the sizes set above.
                if (null != context.Specification && "" != context.Specification)
                {
                    map = new Hashtable();
                    BMInstanceManager im = api.InstanceManager;
                    string shape = instance["COMPONENT_SHAPE"].StringValue;
                    // Round parts are matched by diameter alone and other shapes by width and
                    // height. For example, a round end 300 wide queries MAIN_DIAMETER 300 and
                    // COMPONENT_SHAPE ROUND.
                    if ("ROUND" == shape)
                    {
                        map.Add("MAIN_DIAMETER", context.EndData.Width);
                    }
                    else
                    {
                        map.Add("MAIN_WIDTH", context.EndData.Width);
                        map.Add("MAIN_HEIGHT", context.EndData.Depth);
                    }
                    map.Add("COMPONENT_SHAPE", shape);
                    instanceList = api.RunSpecQuery(instance.ClassDefinition, map, context.Specification, false, "");
                    if (null != instanceList && 0 != instanceList.Count)
                    {
                        // The first match replaces the instance outright, so the sizes written
                        // above stay on the replaced one; only a miss keeps the original, tagged
                        // with the specification.
                        args.Instance = instanceList[0];
                    }
                    else
                    {
                        instance["SPECIFICATION"].StringValue = context.Specification;
                    }
                    if (null != context.ComponentType && "" != context.ComponentType)
                    {
                        // Written to args.Instance, which is the spec match when one was found.
                        args.Instance["COMPONENT_TYPE"].StringValue = context.ComponentType;
                    }
                }
            }
            else if (BMdDiscipline.PLANT == networkSysInfo.DisciplineEnum)
            {
                instance["NOMINAL_DIAMETER"].DoubleValue = context.EndData.Width;
                instance["SPECIFICATION"].StringValue = context.Specification;
                // The instance returned by the spec lookup is used from here on. SPECIFICATION is
                // set again on it, so the result carries the context's specification whatever the
                // lookup returned.
                args.Instance = api.UpdateInstanceFromSpec(instance);
                args.Instance["SPECIFICATION"].StringValue = context.Specification;
                IECPropertyValue updateGraphics;
                // The property may be absent, so it is set only when found.
                updateGraphics = args.Instance.FindPropertyValue("UPDATE_GRAPHICS", true, false, false);
                if (null != updateGraphics)
                {
                    updateGraphics.NativeValue = true;
                }
            }
        }
        /// <summary>
        /// Determine whether this tool supports creating the specified component
        /// </summary>
        /// <param name="classType">type of component</param>
        /// <param name="instance">component instance</param>
        /// <returns>true if this tool supports the specified component</returns>
        public virtual bool SupportSpecification(BMdElementType classType, IECInstance instance)
        {
            // Short-circuit evaluation calls InstanceDefinedAsClass only when the element type is
            // none of the three equipment types. Any of those types, or an instance of that class,
            // gives true.
            if (BMdElementType.Equipment != classType &&
                BMdElementType.HvacEquipment != classType &&
                BMdElementType.HvacAirHandler != classType &&
                !BMECApi.Instance.InstanceDefinedAsClass(instance, "AIR_HANDLING_UNIT", true))//Can't reference the Class ID somehow
                return false;

            return true;
        }
        /// <summary>
        /// Determine whether the port has related joints
        /// </summary>
        /// <param name="portInstance">port instance</param>
        /// <returns>true if at least one joint is related to the port</returns>
        public bool SupportsRelatedFittings(IECInstance portInstance)
        {
            BMECApi api = BMECApi.Instance;
            // Looks up the JOINT instances reached forward from the port through PORT_HAS_JOINT.
            RelatedInstanceArgs relatedArgs = new RelatedInstanceArgs(portInstance, "JOINT", "PORT_HAS_JOINT", RelatedInstanceDirection.Forward);
            List<IECInstance> joints = api.FindRelatedInstances(relatedArgs);
            // The answer is taken before the list is cleared and its items disposed, since
            // counting afterwards would always give zero.
            bool hasJoints = 0 != joints.Count;
            foreach (IECInstance joint in joints)
            {
                // Each joint, the list and the args are disposed only when they implement
                // IDisposable; for other types the checks skip the call.
                IDisposable disposableJoint = joint as IDisposable;
                if (disposableJoint != null)
                {
                    disposableJoint.Dispose();
                }
            }
            joints.Clear();
            IDisposable disposableList = joints as IDisposable;
            if (disposableList != null)
            {
                disposableList.Dispose();
            }
            IDisposable disposableArgs = relatedArgs as IDisposable;
            if (disposableArgs != null)
            {
                disposableArgs.Dispose();
            }
            return hasJoints;
        }
    }
}
