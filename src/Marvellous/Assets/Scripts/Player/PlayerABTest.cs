using System;
using System.ComponentModel;

using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Briveria.Core.Serialisation;

public class PlayerABTest : MonoBehaviour
{
    [Serializable]
    public class PlayerSetting
    {
        [Serializable]
        public class SerialisedPropertyModification
        {
            public string PropertyPath;

            public string Value;            // NOTE : Unity serialises Nulls as empty strings

            public string ValueJSON;            // NOTE : Unity serialises Nulls as empty strings
        }

        public string SettingName;

        [HideInInspector]
        public List<SerialisedPropertyModification> SettingModifications = new List<SerialisedPropertyModification>();

        // Pull down latest player values and overwrite with modifications
        // ready for the next player state change to take effect with the
        // new values
        public void ApplyPlayerSetting()
        {
            // Outside play mode PlayerLogic holds edit-time values, which the overwrite below
            // would replace.
            if (!Application.isPlaying)
            {
                return;
            }

            // Reset to the defaults captured in Awake first, so values changed by a previously
            // applied setting do not carry over.
            JsonUtility.FromJsonOverwrite(mPlayerLogicDefaultJSON, mPlayerLogic);

            for (int Index = 0; Index < SettingModifications.Count; Index++)
            {
                mPlayerABTest.SetPropertyModification(SettingModifications[Index], mPlayerLogic);
            }
        }

        // If different player settings modify the same variables, then the last
        // one in list takes precedence and duplicates are removed
        public void RemoveDuplicateModifications()
        {
            // Walks backwards so RemoveAt does not shift entries still to be visited. Only
            // neighbouring entries are compared, so same-path entries must be adjacent to merge.
            // For example, paths [a, a, b] become [a (the later one), b].
            for (int Index = SettingModifications.Count - 1; Index >= 1; Index--)
            {
                if (SettingModifications[Index].PropertyPath == SettingModifications[Index - 1].PropertyPath)
                {
                    SettingModifications.RemoveAt(Index - 1);
                }
            }
        }

        /// <summary>
        /// Must run before ApplyPlayerSetting, which restores this JSON snapshot of the PlayerLogic
        /// values.
        /// </summary>
        public void Awake(PlayerABTest playerABTest, PlayerLogic playerLogic)
        {
            mPlayerABTest = playerABTest;
            mPlayerLogic = playerLogic;

            // Initialise with our default values
            mPlayerLogicDefaultJSON = JsonUtility.ToJson(mPlayerLogic);
        }

        private PlayerLogic mPlayerLogic;
        private PlayerABTest mPlayerABTest;
        private string mPlayerLogicDefaultJSON;
    }

    [SerializeField]
    public List<PlayerSetting> PlayerSettings = new List<PlayerSetting>();

    private Type[] mSpecialCaseTypes = new Type[] { typeof(bool), typeof(AnimationCurve) };        // These types cannot be set via a simple SetValue (FieldInfo.IsLiteral)

    private void Awake()
    {
        PlayerLogic PlayerLogic = this.GetComponentWithAssert<PlayerLogic>();

        for(int Index = 0; Index < PlayerSettings.Count; Index++)
        {
            // Every setting snapshots the same PlayerLogic, so all of them restore to the same
            // defaults.
            PlayerSettings[Index].Awake(this, PlayerLogic);
        }
    }

    /// <summary>
    /// Follows a Unity serialised property path such as "Jump.Height" or "Speeds.Array.data[2]" by
    /// reflection, then sets the leaf field or element from the modification.
    /// </summary>
    public void SetPropertyModification(PlayerSetting.SerialisedPropertyModification modification, PlayerLogic logic)
    {
        object FieldObject = logic;
        Type FieldType = FieldObject.GetType();
        System.Reflection.FieldInfo Field = null;

        string[] PropertyPathSplit = modification.PropertyPath.Split('.');

        // A final "data[N]" segment means the target is an element of an array or list rather than
        // a named field.
        bool IsArrayOrGenericListValue = IsValueArrayOrGenericListElement(PropertyPathSplit, PropertyPathSplit.Length - 1);

        // For "Speeds.Array.data[3]" the loop end is 1, so "Array" stays at index 1 for
        // SetArrayOrGenericListValue. For "A.B" the loop end is 1: walk to A, then set field B on
        // it.
        int LoopEndIndex = PropertyPathSplit.Length - (IsArrayOrGenericListValue ? 2 : 1);          // Deal with int value after array or list field i.e. ".Array.data[0]"
        List<object> PathParents = new List<object>();
        List<System.Reflection.FieldInfo> PathFields = new List<System.Reflection.FieldInfo>();
        List<int> PathElementIndices = new List<int>();
        List<object> PathObjects = new List<object>();
        for (int PathIndex = 0; PathIndex < LoopEndIndex; PathIndex++)      // Stop at the end of the path by 1 so we can still get the object handle so we can SetValue on it
        {
            Field = FieldType.GetField(PropertyPathSplit[PathIndex]);
            object ParentObject = FieldObject;
            if(Field == null)
            {
                // "Array" is not a field name; when the current object is an array or list, step
                // into the indexed element.
                if(TraverseModificationPathForArrayOrGenericList(PropertyPathSplit, PathIndex, ref FieldType, ref FieldObject))
                {
                    PathParents.Add(ParentObject);
                    PathFields.Add(null);
                    // Kept so a value-type element can be written back through the IList indexer
                    // afterwards.
                    PathElementIndices.Add(GetArrayOrGenericListElementIndex(PropertyPathSplit, PathIndex));
                    PathObjects.Add(FieldObject);
                    ++PathIndex;        // Was an array and the element at Array.data[ARRAY_ELEMENT_INDEX] should be at PathIndex now in the case of a single dimensional array or list
                }
            }
            else
            {
                FieldObject = Field.GetValue(FieldObject);
                FieldType = Field.FieldType;
                PathParents.Add(ParentObject);
                PathFields.Add(Field);
                // -1 marks a step reached through a field rather than a list index.
                PathElementIndices.Add(-1);
                PathObjects.Add(FieldObject);
            }
        }

        Type ArrayOrListType = null;

        // Unpack arrays and lists if required otherwise move on as normal
        if (IsArrayOrGenericListValue)
        {
            ArrayOrListType = FieldType;
            // Array element type, or the first generic argument for a List<T>.
            FieldType = GetArrayOrGenericListElementType(FieldType, FieldObject);
        }
        else
        {
            Field = FieldType.GetField(PropertyPathSplit[PropertyPathSplit.Length - 1]);
            FieldType = Field.FieldType;
        }

        object ValueToApply = null;

        // AnimationCurve comes from ValueJSON; bool yields null and falls through to the
        // TypeConverter path.
        if (IsSpecialCaseType(FieldType))
        {
            ValueToApply = GetModificationForSpecialCase(modification, FieldType);
        }

        if (ValueToApply == null)
        {
            TypeConverter Converter = TypeDescriptor.GetConverter(FieldType);
            // InvariantCulture makes "0.5" parse the same on every machine locale.
            ValueToApply = Converter.ConvertFromString(null, System.Globalization.CultureInfo.InvariantCulture, modification.Value);
        }

        if (IsArrayOrGenericListValue)
        {
            SetArrayOrGenericListValue(PropertyPathSplit, LoopEndIndex, ArrayOrListType, FieldObject, ValueToApply);
        }
        else
        {
            Field.SetValue(FieldObject, ValueToApply);
        }

        // Write boxed struct copies back up the path so the change reaches the player logic
        for (int StepIndex = PathObjects.Count - 1; StepIndex >= 0 && PathObjects[StepIndex] != null && PathObjects[StepIndex].GetType().IsValueType; StepIndex--)
        {
            if (PathFields[StepIndex] != null)
            {
                PathFields[StepIndex].SetValue(PathParents[StepIndex], PathObjects[StepIndex]);
            }
            else
            {
                ((IList)PathParents[StepIndex])[PathElementIndices[StepIndex]] = PathObjects[StepIndex];
            }
        }
    }

    // NOTE : If further special cases are added here then SetPropertyModification function needs updating - this should
    // be an obscure edge case that's extremely unlikely to ever be needed again, else should be refactored to be found
    // and returned from the Unpack modification loop in SetPropertyModification

    // This will be run once everytime the field variable is changed in the inspector to update the display in the inspector accordingly.
    // The editor only supports non sepcial cases, so we can just simply check to see if it's a special case as we traverse the path, and if so
    // convert to it's serialised json format manually and update the display.
    private void CheckSpecialCaseModification(PlayerSetting.SerialisedPropertyModification modification, PlayerLogic logic)
    {
        object FieldObject = logic;
        Type FieldType = FieldObject.GetType();

        System.Reflection.FieldInfo Field = null;

        string[] PropertyPathSplit = modification.PropertyPath.Split('.');

        for (int PathIndex = 0; PathIndex < PropertyPathSplit.Length; PathIndex++)
        {
            Field = FieldType.GetField(PropertyPathSplit[PathIndex]);
            if (Field == null)
            {
                if (TraverseModificationPathForArrayOrGenericList(PropertyPathSplit, PathIndex, ref FieldType, ref FieldObject))
                {
                    ++PathIndex;        // Was an array and the element at Array.data[ARRAY_ELEMENT_INDEX] should be at PathIndex now in the case of a single dimensional array or list
                }
            }
            else
            {
                FieldType = Field.FieldType;
                FieldObject = Field.GetValue(FieldObject);
            }

            if(IsSpecialCaseType(FieldType))
            {
                // Cuts the path at the special-case field so the whole value is stored. For
                // example, a path into the keys of a curve field becomes the path to the curve
                // field itself.
                modification.PropertyPath = GetShortenedPath(PropertyPathSplit, PathIndex);
                UpdateModificationValueForSpecialCase(modification, FieldObject, FieldType);
                break;
            }
        }
    }
    
    private bool IsValueArrayOrGenericList(string[] path, int pathIndex, Type arrayType, object arrayObject)
    {
        // "Array" only counts when the current type really is an array or a generic IList.
        return path[pathIndex] == "Array" && (arrayType.IsArray || (arrayType.IsGenericType && arrayObject is IList));
    }

    private bool IsValueArrayOrGenericListElement(string[] path, int pathIndex)
    {
        return path[pathIndex].StartsWith("data[");
    }

    private int GetArrayOrGenericListElementIndex(string[] path, int pathIndex)
    {
        // Reads the segment after "Array": "data[12]" becomes "12]", then "12". int.Parse throws
        // on a malformed index.
        string ElementIndexString = path[++pathIndex].Substring(5);
        ElementIndexString = ElementIndexString.Substring(0, ElementIndexString.Length - 1);       // Strip trailing ']'
        return int.Parse(ElementIndexString);
    }

    private Type GetArrayOrGenericListElementType(Type arrayType, object arrayObject)
    {
        if(arrayType.IsArray)
        {
            return arrayType.GetElementType();
        }
        else if(arrayType.IsGenericType && arrayObject is IList)
        {
            return arrayType.GetGenericArguments()[0];
        }

        // Null for any type that is neither an array nor a generic IList.
        return null;
    }

    private bool TraverseModificationPathForArrayOrGenericList(string[] path, int pathIndex, ref Type arrayType, ref object arrayObject)
    {
        if (IsValueArrayOrGenericList(path, pathIndex, arrayType, arrayObject))        // Element is inside of an array so skip over
        {
            int ArrayElementIndex = GetArrayOrGenericListElementIndex(path, pathIndex);
            Type ArrayOrGenericListElementType = GetArrayOrGenericListElementType(arrayType, arrayObject);

            if (arrayType.IsArray)
            {
                IList ArrayObjects = arrayObject as IList;
                // Arrays implement IList, so both kinds are indexed the same way.
                arrayObject = ArrayObjects[ArrayElementIndex];
            }
            else if (arrayType.IsGenericType)
            {
                if(arrayObject is IList)
                {
                    IList ListObject = arrayObject as IList;
                    arrayObject = ListObject[ArrayElementIndex];
                }
            }

            arrayType = ArrayOrGenericListElementType;

            return true;
        }

        return false;
    }

    private void SetArrayOrGenericListValue(string[] path, int pathIndex, Type arrayType, object arrayObject, object valueToApply)
    {
        if (IsValueArrayOrGenericList(path, pathIndex, arrayType, arrayObject))        // Element is inside of an array so skip over
        {
            int ArrayElementIndex = GetArrayOrGenericListElementIndex(path, pathIndex);
            if (arrayType.IsArray)
            {
                IList ArrayObjects = arrayObject as IList;
                ArrayObjects[ArrayElementIndex] = valueToApply;
            }
            else if (arrayType.IsGenericType)
            {
                if (arrayObject is IList)
                {
                    IList ListObject = arrayObject as IList;
                    ListObject[ArrayElementIndex] = valueToApply;
                }
            }
        }
    }

    private object GetModificationForSpecialCase(PlayerSetting.SerialisedPropertyModification modification, Type type)
    {
        if(type == typeof(bool))
        {
            // NOTE : Returning null from this function will result in it being handled in the standard way (normal case).
            // Parsing the string to bool at runtime is fine, it's just the editor that can't handle it (via FieldInfo.SetValue),
            // and the editor will try modification migitation in the inspector which can be problematic
            return null;
        }
        else if(type == typeof(AnimationCurve))
        {
            // Reads the SerialisedAnimationCurve form that UpdateModificationValueForSpecialCase
            // writes.
            SerialisedAnimationCurve Curve = (SerialisedAnimationCurve)JsonUtility.FromJson(modification.ValueJSON, typeof(SerialisedAnimationCurve));
            return Curve.Deserialise();
        }

        return JsonUtility.FromJson(modification.ValueJSON, type);
    }
    
    private void UpdateModificationValueForSpecialCase(PlayerSetting.SerialisedPropertyModification modification, object value, Type type)
    {
        if (type == typeof(bool))
        {
            // Accepts "1" or "True" and normalises to "True"/"False", so the TypeConverter can
            // later parse it.
            modification.Value = (value.ToString() == "1" || value.ToString() == "True") ? "True" : "False";
        }
        else if(type == typeof(AnimationCurve))
        {
            SerialisedAnimationCurve Curve = new SerialisedAnimationCurve();
            Curve.Serialise((AnimationCurve)value);
            modification.ValueJSON = JsonUtility.ToJson(Curve);
            // Cleared so only ValueJSON describes this modification.
            modification.Value = null;
        }
        else
        {
            modification.ValueJSON = JsonUtility.ToJson(value);
            modification.Value = null;
        }
    }

    private string GetShortenedPath(string[] pathSplit, int pathEndIndex)
    {
        // Joins segments 0 to pathEndIndex inclusive: ["A","B","C"] with end 1 gives "A.B".
        string Replacement = pathSplit[0];

        for(int Index = 1; Index <= pathEndIndex; Index++)
        {
            Replacement += "." + pathSplit[Index];
        }

        return Replacement;
    }

    private bool IsSpecialCaseType(Type type)
    {
        // Exact type match only; a derived type is not treated as special.
        return Array.FindIndex(mSpecialCaseTypes, x => x == type) != -1;
    }
}
