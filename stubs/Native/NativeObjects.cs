// Stand-in for the native half's object construction and teardown: an object is built in the
// memory it is given, and the host's heap records which kind stands there until it is torn down.
using Bentley.MstnPlatformNET;

internal static unsafe class NativeObjects
{
    /// <summary>Builds a T in the memory given and returns that memory as the object.</summary>
    internal static T* Built<T>(T* memory) where T : unmanaged
    {
        if (null != memory)
            Memory.SetKind(memory, typeof(T).Name);
        return memory;
    }

    /// <summary>Tears the object down; its memory is released by its owner, not here.</summary>
    internal static void TornDown(void* instance)
    {
        Memory.SetKind(instance, null);
    }
}
