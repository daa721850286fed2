using System;
using System.Reflection;

public static class ReflectionHelper
{
    public static void CopyClassValues<T>(T sourceComp, T targetComp)
    {
        //Get type information of the source object
        Type type = sourceComp.GetType();
        // Private fields declared on base classes are not returned, and reference fields are
        // copied shallowly, so both objects share them.
        FieldInfo[] info = type.GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);

        // Do a simple copy of all the field values from the original
        for (int i = 0; i < info.Length; ++i)
        {
            object value = info[i].GetValue(sourceComp);
            info[i].SetValue(targetComp, value);
        }
    }
}
