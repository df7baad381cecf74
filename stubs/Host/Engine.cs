// Stand-in for the mechanical engine API (Bentley.Building.Mechanical.Api and .Components,
// the route event arguments, the auto assembly context, the tool state container and the
// standard preferences). It holds a catalog of instances, a relationship store, an object
// cache, the elbow radius types and rules, the fastener utility and the current discipline.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Bentley.ApplicationFramework.Interfaces;
using Bentley.Building.Mechanical.Components;
using Bentley.EC.Persistence;
using Bentley.ECObjects.Instance;
using Bentley.MstnPlatformNET;

namespace Bentley.Building.Mechanical.Components
{
    public enum BMdDiscipline
    {
        HVAC = 0,
        PLANT = 1
    }

    public enum BMdElementType
    {
        Equipment = 3,
        HvacEquipment = 4,
        HvacAirHandler = 5
    }

    public enum BMdEndShape
    {
        BMDENDSHAPE_Round = 1
    }

    public enum BMdAutoFittingResult
    {
        ResultTransition = 1,
        ResultTransitionToEnd = 2
    }

    public class BMechEndData
    {
        public BMdEndShape Shape { get; set; }
        public double Width { get; set; }
        public double Depth { get; set; }
    }

    public class Port
    {
        public Port(string name, IECInstance instance)
        {
            Name = name;
            Instance = instance;
        }

        public string Name { get; private set; }
        public IECInstance Instance { get; private set; }
    }
}

namespace Bentley.Building.Mechanical.Api
{
    public class NetworkSystemInfo
    {
        public NetworkSystemInfo(BMdDiscipline discipline)
        {
            DisciplineEnum = discipline;
        }

        public BMdDiscipline DisciplineEnum { get; private set; }
    }

    public class BMECObject
    {
        public BMECObject(IECInstance instance)
        {
            Instance = instance;
            Ports = new List<Port>();
            NetworkSysInfo = new NetworkSystemInfo(BMdDiscipline.HVAC);
        }

        public IECInstance Instance { get; private set; }
        public string ClassName
        {
            get { return Instance.ClassDefinition.Name; }
        }
        public BMdElementType ElementType { get; set; }
        public NetworkSystemInfo NetworkSysInfo { get; set; }
        public List<Port> Ports { get; private set; }
    }

    /// <summary>Reads a port's end from its SHAPE ("ROUND" or other), WIDTH and DEPTH values.</summary>
    public class DimensionResolver
    {
        public DimensionResolver(Port port)
        {
            IECInstance instance = port.Instance;
            IECPropertyValue shape = instance.GetPropertyValue("SHAPE");
            IECPropertyValue width = instance.GetPropertyValue("WIDTH");
            IECPropertyValue depth = instance.GetPropertyValue("DEPTH");
            EndData = new BMechEndData();
            if (null != shape && "ROUND" == shape.StringValue)
                EndData.Shape = BMdEndShape.BMDENDSHAPE_Round;
            if (null != width)
                EndData.Width = width.DoubleValue;
            if (null != depth)
                EndData.Depth = depth.DoubleValue;
        }

        public BMechEndData EndData { get; private set; }
    }

    public class AutoFittingResult
    {
        public AutoFittingResult(BMECObject @object, BMdAutoFittingResult resultType, bool isAutoFitting)
        {
            Object = @object;
            AutoFittingResultType = resultType;
            IsAutoFitting = isAutoFitting;
        }

        public BMECObject Object { get; private set; }
        public BMdAutoFittingResult AutoFittingResultType { get; private set; }
        public bool IsAutoFitting { get; private set; }
    }

    public class BMInstanceManager
    {
    }

    public class BMECInstanceManager : BMInstanceManager
    {
        /// <summary>The value of the configuration variable, taken from the environment.</summary>
        public static string FindConfigVariableName(string name)
        {
            return Environment.GetEnvironmentVariable(name);
        }
    }

    public class ObjectCache
    {
        readonly Dictionary<int, BMECObject> _objects = new Dictionary<int, BMECObject>();

        public void Add(int key, BMECObject bmecObject)
        {
            _objects[key] = bmecObject;
        }

        public BMECObject Find(int key)
        {
            BMECObject bmecObject;
            return _objects.TryGetValue(key, out bmecObject) ? bmecObject : null;
        }
    }

    public class FittingManager
    {
        /// <summary>The elbow radius type names, in order.</summary>
        public readonly List<string> ElbowRadiusTypes = new List<string>();
        /// <summary>The elbow type for each bend class.</summary>
        public readonly Dictionary<string, string> ElbowTypeRules = new Dictionary<string, string>();

        public int GetElbowRadiusTypeIndex(string radiusType)
        {
            return ElbowRadiusTypes.IndexOf(radiusType);
        }

        public string GetElbowRadiusTypeAtIndex(int index)
        {
            return index >= 0 && index < ElbowRadiusTypes.Count ? ElbowRadiusTypes[index] : null;
        }

        public string GetElbowTypeForBendClassFromRules(string bendClassName)
        {
            string elbowType;
            return ElbowTypeRules.TryGetValue(bendClassName, out elbowType) ? elbowType : null;
        }
    }

    public class FastenerPlacementUtility
    {
        public readonly List<BMECObject> RefComponents = new List<BMECObject>();
        public readonly Hashtable Cache = new Hashtable();
        public bool WaferedAdjustment { get; set; }

        public void ClearRefComponents()
        {
            RefComponents.Clear();
        }

        public void AddRefComponent(BMECObject component)
        {
            RefComponents.Add(component);
        }
    }

    /// <summary>Keeps the relationship instances; a commit adds the new ones and removes the deleted ones.</summary>
    public class PersistenceManager
    {
        public readonly List<IECRelationshipInstance> Relationships = new List<IECRelationshipInstance>();

        public void CommitChangeSet(ChangeSet changeSet)
        {
            foreach (KeyValuePair<IECInstance, ChangeSetElementState> entry in changeSet)
            {
                IECRelationshipInstance relationship = entry.Key as IECRelationshipInstance;
                // Entries that are not relationship instances are skipped here, so committing new
                // or deleted ordinary instances changes nothing in this stub. The engine's commit
                // writes those instances as well.
                if (null == relationship)
                    continue;
                if (ChangeSetElementState.Deleted == entry.Value)
                    Relationships.Remove(relationship);
                else if (ChangeSetElementState.New == entry.Value)
                    Relationships.Add(relationship);
            }
        }
    }

    public class ToolStateInstance : IToolStateInstance
    {
        public string Value { get; set; }
    }

    public class ToolStateInstanceContainer : IToolStateInstanceContainer
    {
        readonly Dictionary<string, ToolStateInstance> _instances = new Dictionary<string, ToolStateInstance>();

        public IToolStateInstance this[string name]
        {
            get
            {
                ToolStateInstance instance;
                return _instances.TryGetValue(name, out instance) ? instance : null;
            }
        }

        public void Set(string name, string value)
        {
            _instances[name] = new ToolStateInstance { Value = value };
        }
    }

    public class BMECApi
    {
        static readonly BMECApi s_instance = new BMECApi();

        public static BMECApi Instance
        {
            get { return s_instance; }
        }

        public readonly BMECInstanceManager InstanceManager = new BMECInstanceManager();
        public readonly PersistenceManager Persistence = new PersistenceManager();
        public readonly ObjectCache ObjectCache = new ObjectCache();
        public readonly FittingManager FittingManager = new FittingManager();
        public readonly FastenerPlacementUtility FastenerPlacementUtil = new FastenerPlacementUtility();
        public readonly ToolStateInstanceContainer ToolStateInstanceContainer = new ToolStateInstanceContainer();
        /// <summary>The catalog instances that spec queries search.</summary>
        public readonly ECInstanceList Catalog = new ECInstanceList();

        /// <summary>The add-in whose lifetime the engine's windows follow.</summary>
        public AddIn MatchLifetime { get; set; }

        /// <summary>The current discipline.</summary>
        public NetworkSystemInfo NetworkSysInfo { get; set; }

        BMECApi()
        {
            NetworkSysInfo = new NetworkSystemInfo(BMdDiscipline.HVAC);
        }

        public string GetLocalizedString(string key)
        {
            // Returns the key itself, so callers show the lookup key as their text. The engine's
            // call gives the string localized for the current language.
            return key;
        }

        public bool InstanceDefinedAsClass(IECInstance instance, string className, bool includeBaseClasses)
        {
            for (ECClass ecClass = instance.ClassDefinition; null != ecClass; ecClass = includeBaseClasses ? ecClass.BaseClass : null)
            {
                if (className == ecClass.Name)
                    return true;
            }
            return false;
        }

        /// <summary>The catalog instances of the class whose SPECIFICATION is the spec and whose values match the map.</summary>
        public ECInstanceList RunSpecQuery(ECClass ecClass, Hashtable map, string specification, bool includeSubclasses, string where)
        {
            // includeSubclasses and where are ignored in this stub. Only instances whose class
            // name equals ecClass.Name exactly can match, and no extra filter applies, whereas the
            // engine's spec query uses both arguments.
            ECInstanceList found = new ECInstanceList();
            foreach (IECInstance instance in Catalog)
            {
                if (instance.ClassDefinition.Name != ecClass.Name || !Matches(instance, "SPECIFICATION", specification))
                    continue;
                if (map.Cast<DictionaryEntry>().All(entry => Matches(instance, (string)entry.Key, entry.Value)))
                    found.Add(instance);
            }
            return found;
        }

        /// <summary>Copies the values of the catalog instance of the same class, spec and nominal diameter onto the instance.</summary>
        public IECInstance UpdateInstanceFromSpec(IECInstance instance)
        {
            ECInstance match = Catalog.OfType<ECInstance>().FirstOrDefault(c => c.ClassDefinition.Name == instance.ClassDefinition.Name
                && Matches(c, "SPECIFICATION", instance["SPECIFICATION"].NativeValue)
                && Matches(c, "NOMINAL_DIAMETER", instance["NOMINAL_DIAMETER"].NativeValue));
            if (null != match)
            {
                foreach (string name in match.PropertyNames)
                    instance[name].NativeValue = match[name].NativeValue;
            }
            return instance;
        }

        public List<IECInstance> FindRelatedInstances(RelatedInstanceArgs args)
        {
            return Related(args.Instance, args.RelationshipClassName, args.Direction)
                .Select(r => RelatedInstanceDirection.Forward == args.Direction ? r.Target : r.Source)
                .Where(related => InstanceDefinedAsClass(related, args.RelatedClassName, true))
                .ToList();
        }

        public IECRelationshipInstanceCollection FindRelationshipInstancesFor(IECInstance instance, string relationshipClassName, RelatedInstanceDirection direction)
        {
            ECRelationshipInstanceCollection found = new ECRelationshipInstanceCollection();
            found.AddRange(Related(instance, relationshipClassName, direction));
            return found;
        }

        IEnumerable<IECRelationshipInstance> Related(IECInstance instance, string relationshipClassName, RelatedInstanceDirection direction)
        {
            return Persistence.Relationships.Where(r => InstanceDefinedAsClass(r, relationshipClassName, true)
                && (RelatedInstanceDirection.Forward == direction ? r.Source : r.Target).InstanceId == instance.InstanceId);
        }

        static bool Matches(IECInstance instance, string propertyName, object value)
        {
            IECPropertyValue property = instance.FindPropertyValue(propertyName, true, false, false);
            return null != property && Equals(property.NativeValue, value);
        }
    }
}

namespace Bentley.Building.Mechanical.CommonHandler.EventConveyer
{
    using Bentley.Building.Mechanical.Api;

    public class CreateRouteInstanceArgs : EventArgs
    {
        public CreateRouteInstanceArgs(NetworkSystemInfo networkSysInfo, IECInstance instance)
        {
            NetworkSysInfo = networkSysInfo;
            Instance = instance;
        }

        public NetworkSystemInfo NetworkSysInfo { get; private set; }
        public IECInstance Instance { get; set; }
    }
}

namespace OPMCommon
{
    public class AutoAssemblyContext
    {
        public BMechEndData EndData { get; set; }
        public string Specification { get; set; }
        public string ComponentType { get; set; }
    }

    public class AutoAssembly
    {
        public AutoAssembly(AutoAssemblyContext context)
        {
            Context = context;
        }

        public AutoAssemblyContext Context { get; private set; }
    }
}

namespace Bentley.ApplicationFramework.Interfaces
{
    public interface IToolStateInstance
    {
        string Value { get; set; }
    }

    public interface IToolStateInstanceContainer
    {
        IToolStateInstance this[string name] { get; }
    }
}

namespace Bentley.Plant.StandardPreferences
{
    public static class DlgStandardPreference
    {
        public static readonly Dictionary<string, string> Values = new Dictionary<string, string>();

        /// <summary>The preference's value, or "" when it is not set.</summary>
        public static string GetPreferenceValue(string name)
        {
            string value;
            return Values.TryGetValue(name, out value) ? value : "";
        }
    }
}
