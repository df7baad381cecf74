// Stand-in for the host's EC data layer (Bentley.ECObjects.Instance, Bentley.EC.Persistence):
// instances of a named class holding named property values, relationship instances, change
// sets and the related-instance query arguments.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace Bentley.ECObjects.Instance
{
    public class ECClass
    {
        public ECClass(string name, ECClass baseClass = null)
        {
            Name = name;
            BaseClass = baseClass;
        }

        public string Name { get; private set; }
        public ECClass BaseClass { get; private set; }
    }

    public interface IECPropertyValue
    {
        string StringValue { get; set; }
        double DoubleValue { get; set; }
        object NativeValue { get; set; }
        bool IsNull { get; }
    }

    public interface IECInstance
    {
        IECPropertyValue this[string propertyName] { get; }
        ECClass ClassDefinition { get; }
        string InstanceId { get; set; }
        IECPropertyValue FindPropertyValue(string propertyName, bool includeNulls, bool includeStructs, bool includeArrays);
        IECPropertyValue GetPropertyValue(string propertyName);
    }

    public interface IECRelationshipInstance : IECInstance
    {
        IECInstance Source { get; set; }
        IECInstance Target { get; set; }
    }

    public interface IECRelationshipInstanceCollection : IEnumerable<IECRelationshipInstance>
    {
    }

    public class ECPropertyValue : IECPropertyValue
    {
        public object NativeValue { get; set; }

        public string StringValue
        {
            get { return null == NativeValue ? null : Convert.ToString(NativeValue, CultureInfo.CurrentCulture); }
            set { NativeValue = value; }
        }

        public double DoubleValue
        {
            get { return Convert.ToDouble(NativeValue, CultureInfo.CurrentCulture); }
            set { NativeValue = value; }
        }

        public bool IsNull
        {
            get { return null == NativeValue; }
        }
    }

    /// <summary>An instance of a class; reading a property it lacks adds it, with a null value.</summary>
    public class ECInstance : IECInstance
    {
        readonly Dictionary<string, ECPropertyValue> _values = new Dictionary<string, ECPropertyValue>();

        public ECInstance(ECClass classDefinition)
        {
            ClassDefinition = classDefinition;
            InstanceId = Guid.NewGuid().ToString();
        }

        public ECInstance(string className) : this(new ECClass(className))
        {
        }

        public ECClass ClassDefinition { get; private set; }
        public string InstanceId { get; set; }

        public IECPropertyValue this[string propertyName]
        {
            get
            {
                ECPropertyValue value;
                if (!_values.TryGetValue(propertyName, out value))
                    _values[propertyName] = value = new ECPropertyValue();
                return value;
            }
        }

        public IEnumerable<string> PropertyNames
        {
            get { return _values.Keys; }
        }

        /// <summary>
        /// The three include flags are ignored in this stub, so a property that was only read
        /// through the indexer comes back with its null value. In ECObjects, passing includeNulls
        /// as false makes a null value give null instead.
        /// </summary>
        public IECPropertyValue FindPropertyValue(string propertyName, bool includeNulls, bool includeStructs, bool includeArrays)
        {
            ECPropertyValue value;
            return _values.TryGetValue(propertyName, out value) ? value : null;
        }

        public IECPropertyValue GetPropertyValue(string propertyName)
        {
            return FindPropertyValue(propertyName, true, false, false);
        }
    }

    public class ECRelationshipInstance : ECInstance, IECRelationshipInstance
    {
        public ECRelationshipInstance(string className, IECInstance source, IECInstance target) : base(className)
        {
            Source = source;
            Target = target;
        }

        public IECInstance Source { get; set; }
        public IECInstance Target { get; set; }
    }

    public class ECRelationshipInstanceCollection : List<IECRelationshipInstance>, IECRelationshipInstanceCollection
    {
    }

    public class ECInstanceList : List<IECInstance>
    {
    }

    public enum RelatedInstanceDirection
    {
        Forward = 1,
        Backward = 2
    }

    public class RelatedInstanceArgs
    {
        public RelatedInstanceArgs(IECInstance instance, string relatedClassName, string relationshipClassName, RelatedInstanceDirection direction)
        {
            Instance = instance;
            RelatedClassName = relatedClassName;
            RelationshipClassName = relationshipClassName;
            Direction = direction;
        }

        public IECInstance Instance { get; private set; }
        public string RelatedClassName { get; private set; }
        public string RelationshipClassName { get; private set; }
        public RelatedInstanceDirection Direction { get; private set; }
    }
}

namespace Bentley.EC.Persistence
{
    using Bentley.ECObjects.Instance;

    public enum ChangeSetElementState
    {
        New = 1,
        Deleted = 2
    }

    public class ChangeSet : IDisposable, IEnumerable<KeyValuePair<IECInstance, ChangeSetElementState>>
    {
        readonly List<KeyValuePair<IECInstance, ChangeSetElementState>> _entries = new List<KeyValuePair<IECInstance, ChangeSetElementState>>();

        public ChangeSet(bool ownsInstances)
        {
        }

        public int Count
        {
            get { return _entries.Count; }
        }

        public void Add(IECInstance instance, ChangeSetElementState state)
        {
            _entries.Add(new KeyValuePair<IECInstance, ChangeSetElementState>(instance, state));
        }

        public void Clear()
        {
            _entries.Clear();
        }

        public void Dispose()
        {
            _entries.Clear();
        }

        public IEnumerator<KeyValuePair<IECInstance, ChangeSetElementState>> GetEnumerator()
        {
            return _entries.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
