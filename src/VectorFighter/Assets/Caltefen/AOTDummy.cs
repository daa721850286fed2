/*
 * Names generic NodeCanvas methods and types closed over one fixed list of 24 type arguments, so
 * that each closed instantiation appears in compiled code and is built when the program is
 * compiled ahead of time. Private methods call generic methods of Graph, GraphOwner and
 * IBlackboard through null references and the unassigned object field o, cast to each needed type.
 * Nothing in the class calls these methods, so they work as references, not as steps to run. Empty
 * private nested classes derive from closed generic bases, one per base and type argument. Every
 * list uses the same types in the same order, so a new type must be added to each list.
 */
using UnityEngine;
using UnityEngine.Rendering;
using NodeCanvas.Framework;
using NodeCanvas.Framework.Internal;
using NodeCanvas.Tasks.Actions;
using NodeCanvas.Tasks.Conditions;

namespace ParadoxNotion.Internal
{
    /// <summary>
    /// Internal, with every member private, so no code outside the class can reach any method or
    /// nested class by name, and nothing here constructs an instance. Its whole effect comes from
    /// being compiled, not from being run.
    /// </summary>
    internal class AOTDummy
    {
        /// <summary>
        /// Never assigned, so it stays null. Typing it as object lets one field be cast to every
        /// argument type the calls need. The casts only give each argument its static type. For
        /// reference types such as string or AnimationCurve, a cast of null yields null. Unboxing
        /// null into a value type such as bool or Vector3 throws NullReferenceException, which is
        /// one more reason the methods below must not be called.
        /// </summary>
        private object o;


        /// <summary>
        /// Names Graph.SendEvent&lt;T&gt;(string, T) once for each of the 24 type arguments, with
        /// the event name and the value both taken from casts of o. The explicit type arguments
        /// make each statement a separate closed method: SendEvent&lt;float&gt; and
        /// SendEvent&lt;int&gt; are two instantiations, and dropping one statement leaves only that
        /// one unreferenced. With the other five methods that contain calls, this gives 6 × 24 =
        /// 144 closed method references.
        /// </summary>
        private void NodeCanvas_Framework_Graph_SendEvent_1()
        {
            // A null local of static type Graph is enough to name the instance method. No Graph
            // object is needed, because only the presence of the call expression matters here, not
            // its execution.
            Graph ins = null;
            // If this method ever ran, this first statement would already throw
            // NullReferenceException, either while unboxing the null o to bool or on the call
            // through the null ins, so no later line would execute.
            ins.SendEvent<bool>((string)o, (bool)o);
            ins.SendEvent<float>((string)o, (float)o);
            ins.SendEvent<int>((string)o, (int)o);
            // string is a reference type, so this cast of null succeeds, but the call would still
            // fail on the null ins. The argument order here, name and then value, is the same as
            // on every other line of this method.
            ins.SendEvent<string>((string)o, (string)o);

            // Unity types come next: eight structs plus AnimationCurve, the only class among them.
            // Every list repeats these nine in this order, from Vector2 to Rect, so comparing any
            // two lists line by line shows a missing entry at once.
            ins.SendEvent<Vector2>((string)o, (Vector2)o);
            ins.SendEvent<Vector3>((string)o, (Vector3)o);
            ins.SendEvent<Vector4>((string)o, (Vector4)o);
            ins.SendEvent<Quaternion>((string)o, (Quaternion)o);
            ins.SendEvent<AnimationCurve>((string)o, (AnimationCurve)o);
            ins.SendEvent<Keyframe>((string)o, (Keyframe)o);
            ins.SendEvent<Bounds>((string)o, (Bounds)o);
            ins.SendEvent<Color>((string)o, (Color)o);
            ins.SendEvent<Rect>((string)o, (Rect)o);

            // Project types follow, then LayerMask and AmbientMode. The same eleven close every
            // list in this class. A type added to one list only is referenced only there, so its
            // closed form in every other method or base stays unnamed.
            ins.SendEvent<AttackTypes>((string)o, (AttackTypes)o);
            ins.SendEvent<EGameStats>((string)o, (EGameStats)o);
            ins.SendEvent<EOverworldAreas>((string)o, (EOverworldAreas)o);
            ins.SendEvent<EOverworldIndoorAreaEntances>((string)o, (EOverworldIndoorAreaEntances)o);
            ins.SendEvent<EScenes>((string)o, (EScenes)o);
            ins.SendEvent<LevelEndSequenceStage>((string)o, (LevelEndSequenceStage)o);
            ins.SendEvent<LevelState>((string)o, (LevelState)o);
            ins.SendEvent<LevelStateEnum>((string)o, (LevelStateEnum)o);
            ins.SendEvent<TimeMachineStateID>((string)o, (TimeMachineStateID)o);
            // LayerMask and AmbientMode come after the project types rather than with the Unity
            // types. Keeping this one order across all lists lets a new type be appended in the
            // same place in each.
            ins.SendEvent<LayerMask>((string)o, (LayerMask)o);
            ins.SendEvent<AmbientMode>((string)o, (AmbientMode)o);
        }

        /// <summary>
        /// Static counterpart of the method above. Graph.SendGlobalEvent&lt;T&gt; is named through
        /// the type, so no receiver local is needed. Its instantiations are separate from those of
        /// the instance SendEvent&lt;T&gt;, so naming one method's closed forms does not name the
        /// other's, and both keep their own full list.
        /// </summary>
        private void NodeCanvas_Framework_Graph_SendGlobalEvent_2()
        {
            // As in the instance version, unboxing the null o to bool would throw on this first
            // statement, so this body is also only for reference.
            Graph.SendGlobalEvent<bool>((string)o, (bool)o);
            Graph.SendGlobalEvent<float>((string)o, (float)o);
            Graph.SendGlobalEvent<int>((string)o, (int)o);
            Graph.SendGlobalEvent<string>((string)o, (string)o);

            Graph.SendGlobalEvent<Vector2>((string)o, (Vector2)o);
            Graph.SendGlobalEvent<Vector3>((string)o, (Vector3)o);
            Graph.SendGlobalEvent<Vector4>((string)o, (Vector4)o);
            Graph.SendGlobalEvent<Quaternion>((string)o, (Quaternion)o);
            Graph.SendGlobalEvent<AnimationCurve>((string)o, (AnimationCurve)o);
            Graph.SendGlobalEvent<Keyframe>((string)o, (Keyframe)o);
            Graph.SendGlobalEvent<Bounds>((string)o, (Bounds)o);
            Graph.SendGlobalEvent<Color>((string)o, (Color)o);
            Graph.SendGlobalEvent<Rect>((string)o, (Rect)o);

            Graph.SendGlobalEvent<AttackTypes>((string)o, (AttackTypes)o);
            Graph.SendGlobalEvent<EGameStats>((string)o, (EGameStats)o);
            Graph.SendGlobalEvent<EOverworldAreas>((string)o, (EOverworldAreas)o);
            Graph.SendGlobalEvent<EOverworldIndoorAreaEntances>((string)o, (EOverworldIndoorAreaEntances)o);
            Graph.SendGlobalEvent<EScenes>((string)o, (EScenes)o);
            Graph.SendGlobalEvent<LevelEndSequenceStage>((string)o, (LevelEndSequenceStage)o);
            Graph.SendGlobalEvent<LevelState>((string)o, (LevelState)o);
            Graph.SendGlobalEvent<LevelStateEnum>((string)o, (LevelStateEnum)o);
            Graph.SendGlobalEvent<TimeMachineStateID>((string)o, (TimeMachineStateID)o);
            Graph.SendGlobalEvent<LayerMask>((string)o, (LayerMask)o);
            Graph.SendGlobalEvent<AmbientMode>((string)o, (AmbientMode)o);
        }

        /// <summary>
        /// The same list again, now for GraphOwner.SendEvent&lt;T&gt;. Naming Graph's
        /// SendEvent&lt;T&gt; does not cover this method, because it is a different generic method
        /// on a different type, even though the arguments match line for line.
        /// </summary>
        private void NodeCanvas_Framework_GraphOwner_SendEvent_1()
        {
            // Null local of type GraphOwner. It exists only to give the instance calls a receiver
            // of that static type, without any GraphOwner object being created.
            GraphOwner ins = null;
            ins.SendEvent<bool>((string)o, (bool)o);
            ins.SendEvent<float>((string)o, (float)o);
            ins.SendEvent<int>((string)o, (int)o);
            ins.SendEvent<string>((string)o, (string)o);

            ins.SendEvent<Vector2>((string)o, (Vector2)o);
            ins.SendEvent<Vector3>((string)o, (Vector3)o);
            ins.SendEvent<Vector4>((string)o, (Vector4)o);
            ins.SendEvent<Quaternion>((string)o, (Quaternion)o);
            ins.SendEvent<AnimationCurve>((string)o, (AnimationCurve)o);
            ins.SendEvent<Keyframe>((string)o, (Keyframe)o);
            ins.SendEvent<Bounds>((string)o, (Bounds)o);
            ins.SendEvent<Color>((string)o, (Color)o);
            ins.SendEvent<Rect>((string)o, (Rect)o);

            ins.SendEvent<AttackTypes>((string)o, (AttackTypes)o);
            ins.SendEvent<EGameStats>((string)o, (EGameStats)o);
            ins.SendEvent<EOverworldAreas>((string)o, (EOverworldAreas)o);
            ins.SendEvent<EOverworldIndoorAreaEntances>((string)o, (EOverworldIndoorAreaEntances)o);
            ins.SendEvent<EScenes>((string)o, (EScenes)o);
            ins.SendEvent<LevelEndSequenceStage>((string)o, (LevelEndSequenceStage)o);
            ins.SendEvent<LevelState>((string)o, (LevelState)o);
            ins.SendEvent<LevelStateEnum>((string)o, (LevelStateEnum)o);
            ins.SendEvent<TimeMachineStateID>((string)o, (TimeMachineStateID)o);
            ins.SendEvent<LayerMask>((string)o, (LayerMask)o);
            ins.SendEvent<AmbientMode>((string)o, (AmbientMode)o);
        }

        /// <summary>
        /// Static GraphOwner.SendGlobalEvent&lt;T&gt; over the same 24 types, called through the
        /// type name as in the Graph version, so again no local is declared.
        /// </summary>
        private void NodeCanvas_Framework_GraphOwner_SendGlobalEvent_2()
        {
            GraphOwner.SendGlobalEvent<bool>((string)o, (bool)o);
            GraphOwner.SendGlobalEvent<float>((string)o, (float)o);
            GraphOwner.SendGlobalEvent<int>((string)o, (int)o);
            GraphOwner.SendGlobalEvent<string>((string)o, (string)o);

            GraphOwner.SendGlobalEvent<Vector2>((string)o, (Vector2)o);
            GraphOwner.SendGlobalEvent<Vector3>((string)o, (Vector3)o);
            GraphOwner.SendGlobalEvent<Vector4>((string)o, (Vector4)o);
            GraphOwner.SendGlobalEvent<Quaternion>((string)o, (Quaternion)o);
            GraphOwner.SendGlobalEvent<AnimationCurve>((string)o, (AnimationCurve)o);
            GraphOwner.SendGlobalEvent<Keyframe>((string)o, (Keyframe)o);
            GraphOwner.SendGlobalEvent<Bounds>((string)o, (Bounds)o);
            GraphOwner.SendGlobalEvent<Color>((string)o, (Color)o);
            GraphOwner.SendGlobalEvent<Rect>((string)o, (Rect)o);

            GraphOwner.SendGlobalEvent<AttackTypes>((string)o, (AttackTypes)o);
            GraphOwner.SendGlobalEvent<EGameStats>((string)o, (EGameStats)o);
            GraphOwner.SendGlobalEvent<EOverworldAreas>((string)o, (EOverworldAreas)o);
            GraphOwner.SendGlobalEvent<EOverworldIndoorAreaEntances>((string)o, (EOverworldIndoorAreaEntances)o);
            GraphOwner.SendGlobalEvent<EScenes>((string)o, (EScenes)o);
            GraphOwner.SendGlobalEvent<LevelEndSequenceStage>((string)o, (LevelEndSequenceStage)o);
            GraphOwner.SendGlobalEvent<LevelState>((string)o, (LevelState)o);
            GraphOwner.SendGlobalEvent<LevelStateEnum>((string)o, (LevelStateEnum)o);
            GraphOwner.SendGlobalEvent<TimeMachineStateID>((string)o, (TimeMachineStateID)o);
            GraphOwner.SendGlobalEvent<LayerMask>((string)o, (LayerMask)o);
            GraphOwner.SendGlobalEvent<AmbientMode>((string)o, (AmbientMode)o);
        }

        /// <summary>
        /// Names IBlackboard.GetVariable&lt;T&gt;(string) for each type. These calls take only a
        /// name, so o is cast to string alone, and each returned value is dropped because only the
        /// closed method being named matters.
        /// </summary>
        private void NodeCanvas_Framework_IBlackboard_GetVariable_1()
        {
            // A null local of interface type IBlackboard gives the calls a receiver of that static
            // type without any blackboard existing. As in the event methods, running this body
            // would throw on the first call.
            IBlackboard ins = null;
            // A call whose result is unused is still a valid C# statement, so this line references
            // GetVariable<bool> with no assignment. Deleting it removes that reference and nothing
            // else.
            ins.GetVariable<bool>((string)o);
            ins.GetVariable<float>((string)o);
            ins.GetVariable<int>((string)o);
            ins.GetVariable<string>((string)o);

            ins.GetVariable<Vector2>((string)o);
            ins.GetVariable<Vector3>((string)o);
            ins.GetVariable<Vector4>((string)o);
            ins.GetVariable<Quaternion>((string)o);
            ins.GetVariable<AnimationCurve>((string)o);
            ins.GetVariable<Keyframe>((string)o);
            ins.GetVariable<Bounds>((string)o);
            ins.GetVariable<Color>((string)o);
            ins.GetVariable<Rect>((string)o);

            ins.GetVariable<AttackTypes>((string)o);
            ins.GetVariable<EGameStats>((string)o);
            ins.GetVariable<EOverworldAreas>((string)o);
            ins.GetVariable<EOverworldIndoorAreaEntances>((string)o);
            ins.GetVariable<EScenes>((string)o);
            ins.GetVariable<LevelEndSequenceStage>((string)o);
            ins.GetVariable<LevelState>((string)o);
            ins.GetVariable<LevelStateEnum>((string)o);
            ins.GetVariable<TimeMachineStateID>((string)o);
            ins.GetVariable<LayerMask>((string)o);
            ins.GetVariable<AmbientMode>((string)o);
        }

        /// <summary>
        /// Same pattern for IBlackboard.GetValue&lt;T&gt;(string). It is a separate generic method
        /// from GetVariable&lt;T&gt;, so its 24 instantiations are listed apart from those above.
        /// </summary>
        private void NodeCanvas_Framework_IBlackboard_GetValue_2()
        {
            IBlackboard ins = null;
            ins.GetValue<bool>((string)o);
            ins.GetValue<float>((string)o);
            ins.GetValue<int>((string)o);
            ins.GetValue<string>((string)o);

            ins.GetValue<Vector2>((string)o);
            ins.GetValue<Vector3>((string)o);
            ins.GetValue<Vector4>((string)o);
            ins.GetValue<Quaternion>((string)o);
            ins.GetValue<AnimationCurve>((string)o);
            ins.GetValue<Keyframe>((string)o);
            ins.GetValue<Bounds>((string)o);
            ins.GetValue<Color>((string)o);
            ins.GetValue<Rect>((string)o);

            // The project-type block starts here as in every list, with AttackTypes first and
            // AmbientMode last, eleven entries in all.
            ins.GetValue<AttackTypes>((string)o);
            ins.GetValue<EGameStats>((string)o);
            ins.GetValue<EOverworldAreas>((string)o);
            ins.GetValue<EOverworldIndoorAreaEntances>((string)o);
            ins.GetValue<EScenes>((string)o);
            ins.GetValue<LevelEndSequenceStage>((string)o);
            ins.GetValue<LevelState>((string)o);
            ins.GetValue<LevelStateEnum>((string)o);
            ins.GetValue<TimeMachineStateID>((string)o);
            ins.GetValue<LayerMask>((string)o);
            ins.GetValue<AmbientMode>((string)o);
        }

        private void CustomSpoof()
        {
        }


        /// <summary>
        /// Each nested class is empty and private and derives from one generic base closed over one
        /// type argument. Declaring the subclass names the closed base type, so that type appears
        /// in compiled code. There are 19 bases × 24 types = 456 such classes. An empty subclass
        /// compiles only if the base is neither sealed nor static and has an accessible
        /// parameterless constructor for the implicit constructor to call.
        /// </summary>
        private class NodeCanvas_Framework_BBParameter_Boolean : BBParameter<bool> { }
        /// <summary>
        /// The name ends in Single because float is the C# alias of System.Single. In the same way,
        /// bool gives Boolean, int gives Int32 and string gives String; the other types keep their
        /// own names.
        /// </summary>
        private class NodeCanvas_Framework_BBParameter_Single : BBParameter<float> { }
        private class NodeCanvas_Framework_BBParameter_Int32 : BBParameter<int> { }
        private class NodeCanvas_Framework_BBParameter_String : BBParameter<string> { }
        private class NodeCanvas_Framework_BBParameter_Vector2 : BBParameter<Vector2> { }
        private class NodeCanvas_Framework_BBParameter_Vector3 : BBParameter<Vector3> { }
        private class NodeCanvas_Framework_BBParameter_Vector4 : BBParameter<Vector4> { }
        private class NodeCanvas_Framework_BBParameter_Quaternion : BBParameter<Quaternion> { }
        private class NodeCanvas_Framework_BBParameter_AnimationCurve : BBParameter<AnimationCurve> { }
        private class NodeCanvas_Framework_BBParameter_Keyframe : BBParameter<Keyframe> { }
        private class NodeCanvas_Framework_BBParameter_Bounds : BBParameter<Bounds> { }
        private class NodeCanvas_Framework_BBParameter_Color : BBParameter<Color> { }
        private class NodeCanvas_Framework_BBParameter_Rect : BBParameter<Rect> { }
        /// <summary>
        /// From here the suffixes follow the project-type block of the method lists. Each suffix is
        /// the type argument's name, so a line can be checked by reading its suffix against its
        /// base's type argument.
        /// </summary>
        private class NodeCanvas_Framework_BBParameter_AttackTypes : BBParameter<AttackTypes> { }
        private class NodeCanvas_Framework_BBParameter_EGameStats : BBParameter<EGameStats> { }
        private class NodeCanvas_Framework_BBParameter_EOverworldAreas : BBParameter<EOverworldAreas> { }
        private class NodeCanvas_Framework_BBParameter_EOverworldIndoorAreaEntances : BBParameter<EOverworldIndoorAreaEntances> { }
        private class NodeCanvas_Framework_BBParameter_EScenes : BBParameter<EScenes> { }
        private class NodeCanvas_Framework_BBParameter_LevelEndSequenceStage : BBParameter<LevelEndSequenceStage> { }
        private class NodeCanvas_Framework_BBParameter_LevelState : BBParameter<LevelState> { }
        private class NodeCanvas_Framework_BBParameter_LevelStateEnum : BBParameter<LevelStateEnum> { }
        private class NodeCanvas_Framework_BBParameter_TimeMachineStateID : BBParameter<TimeMachineStateID> { }
        private class NodeCanvas_Framework_BBParameter_LayerMask : BBParameter<LayerMask> { }
        private class NodeCanvas_Framework_BBParameter_AmbientMode : BBParameter<AmbientMode> { }

        /// <summary>
        /// Variable&lt;T&gt; closed over the same list. Nested class names must be unique inside
        /// AOTDummy; putting the base name into each class name keeps one group from clashing with
        /// another that uses the same type argument.
        /// </summary>
        private class NodeCanvas_Framework_Variable_Boolean : Variable<bool> { }
        private class NodeCanvas_Framework_Variable_Single : Variable<float> { }
        private class NodeCanvas_Framework_Variable_Int32 : Variable<int> { }
        private class NodeCanvas_Framework_Variable_String : Variable<string> { }
        private class NodeCanvas_Framework_Variable_Vector2 : Variable<Vector2> { }
        private class NodeCanvas_Framework_Variable_Vector3 : Variable<Vector3> { }
        private class NodeCanvas_Framework_Variable_Vector4 : Variable<Vector4> { }
        private class NodeCanvas_Framework_Variable_Quaternion : Variable<Quaternion> { }
        private class NodeCanvas_Framework_Variable_AnimationCurve : Variable<AnimationCurve> { }
        private class NodeCanvas_Framework_Variable_Keyframe : Variable<Keyframe> { }
        private class NodeCanvas_Framework_Variable_Bounds : Variable<Bounds> { }
        private class NodeCanvas_Framework_Variable_Color : Variable<Color> { }
        private class NodeCanvas_Framework_Variable_Rect : Variable<Rect> { }
        private class NodeCanvas_Framework_Variable_AttackTypes : Variable<AttackTypes> { }
        private class NodeCanvas_Framework_Variable_EGameStats : Variable<EGameStats> { }
        private class NodeCanvas_Framework_Variable_EOverworldAreas : Variable<EOverworldAreas> { }
        private class NodeCanvas_Framework_Variable_EOverworldIndoorAreaEntances : Variable<EOverworldIndoorAreaEntances> { }
        private class NodeCanvas_Framework_Variable_EScenes : Variable<EScenes> { }
        private class NodeCanvas_Framework_Variable_LevelEndSequenceStage : Variable<LevelEndSequenceStage> { }
        private class NodeCanvas_Framework_Variable_LevelState : Variable<LevelState> { }
        private class NodeCanvas_Framework_Variable_LevelStateEnum : Variable<LevelStateEnum> { }
        private class NodeCanvas_Framework_Variable_TimeMachineStateID : Variable<TimeMachineStateID> { }
        private class NodeCanvas_Framework_Variable_LayerMask : Variable<LayerMask> { }
        private class NodeCanvas_Framework_Variable_AmbientMode : Variable<AmbientMode> { }

        /// <summary>
        /// ReflectedAction&lt;T&gt; closed over the list. If this base, or
        /// ReflectedFunction&lt;T&gt; in the next group, changed its number of type parameters,
        /// every line in that group would fail to compile, not just one.
        /// </summary>
        private class NodeCanvas_Framework_Internal_ReflectedAction_Boolean : ReflectedAction<bool> { }
        private class NodeCanvas_Framework_Internal_ReflectedAction_Single : ReflectedAction<float> { }
        private class NodeCanvas_Framework_Internal_ReflectedAction_Int32 : ReflectedAction<int> { }
        private class NodeCanvas_Framework_Internal_ReflectedAction_String : ReflectedAction<string> { }
        private class NodeCanvas_Framework_Internal_ReflectedAction_Vector2 : ReflectedAction<Vector2> { }
        private class NodeCanvas_Framework_Internal_ReflectedAction_Vector3 : ReflectedAction<Vector3> { }
        private class NodeCanvas_Framework_Internal_ReflectedAction_Vector4 : ReflectedAction<Vector4> { }
        private class NodeCanvas_Framework_Internal_ReflectedAction_Quaternion : ReflectedAction<Quaternion> { }
        private class NodeCanvas_Framework_Internal_ReflectedAction_AnimationCurve : ReflectedAction<AnimationCurve> { }
        private class NodeCanvas_Framework_Internal_ReflectedAction_Keyframe : ReflectedAction<Keyframe> { }
        private class NodeCanvas_Framework_Internal_ReflectedAction_Bounds : ReflectedAction<Bounds> { }
        private class NodeCanvas_Framework_Internal_ReflectedAction_Color : ReflectedAction<Color> { }
        private class NodeCanvas_Framework_Internal_ReflectedAction_Rect : ReflectedAction<Rect> { }
        private class NodeCanvas_Framework_Internal_ReflectedAction_AttackTypes : ReflectedAction<AttackTypes> { }
        private class NodeCanvas_Framework_Internal_ReflectedAction_EGameStats : ReflectedAction<EGameStats> { }
        private class NodeCanvas_Framework_Internal_ReflectedAction_EOverworldAreas : ReflectedAction<EOverworldAreas> { }
        private class NodeCanvas_Framework_Internal_ReflectedAction_EOverworldIndoorAreaEntances : ReflectedAction<EOverworldIndoorAreaEntances> { }
        private class NodeCanvas_Framework_Internal_ReflectedAction_EScenes : ReflectedAction<EScenes> { }
        private class NodeCanvas_Framework_Internal_ReflectedAction_LevelEndSequenceStage : ReflectedAction<LevelEndSequenceStage> { }
        private class NodeCanvas_Framework_Internal_ReflectedAction_LevelState : ReflectedAction<LevelState> { }
        private class NodeCanvas_Framework_Internal_ReflectedAction_LevelStateEnum : ReflectedAction<LevelStateEnum> { }
        private class NodeCanvas_Framework_Internal_ReflectedAction_TimeMachineStateID : ReflectedAction<TimeMachineStateID> { }
        private class NodeCanvas_Framework_Internal_ReflectedAction_LayerMask : ReflectedAction<LayerMask> { }
        private class NodeCanvas_Framework_Internal_ReflectedAction_AmbientMode : ReflectedAction<AmbientMode> { }

        /// <summary>
        /// ReflectedFunction&lt;T&gt; group. Only the type argument changes inside a group while
        /// the base stays the same, so each group can be checked against the order used in the
        /// method lists.
        /// </summary>
        private class NodeCanvas_Framework_Internal_ReflectedFunction_Boolean : ReflectedFunction<bool> { }
        private class NodeCanvas_Framework_Internal_ReflectedFunction_Single : ReflectedFunction<float> { }
        private class NodeCanvas_Framework_Internal_ReflectedFunction_Int32 : ReflectedFunction<int> { }
        private class NodeCanvas_Framework_Internal_ReflectedFunction_String : ReflectedFunction<string> { }
        private class NodeCanvas_Framework_Internal_ReflectedFunction_Vector2 : ReflectedFunction<Vector2> { }
        private class NodeCanvas_Framework_Internal_ReflectedFunction_Vector3 : ReflectedFunction<Vector3> { }
        private class NodeCanvas_Framework_Internal_ReflectedFunction_Vector4 : ReflectedFunction<Vector4> { }
        private class NodeCanvas_Framework_Internal_ReflectedFunction_Quaternion : ReflectedFunction<Quaternion> { }
        private class NodeCanvas_Framework_Internal_ReflectedFunction_AnimationCurve : ReflectedFunction<AnimationCurve> { }
        private class NodeCanvas_Framework_Internal_ReflectedFunction_Keyframe : ReflectedFunction<Keyframe> { }
        private class NodeCanvas_Framework_Internal_ReflectedFunction_Bounds : ReflectedFunction<Bounds> { }
        private class NodeCanvas_Framework_Internal_ReflectedFunction_Color : ReflectedFunction<Color> { }
        private class NodeCanvas_Framework_Internal_ReflectedFunction_Rect : ReflectedFunction<Rect> { }
        private class NodeCanvas_Framework_Internal_ReflectedFunction_AttackTypes : ReflectedFunction<AttackTypes> { }
        private class NodeCanvas_Framework_Internal_ReflectedFunction_EGameStats : ReflectedFunction<EGameStats> { }
        private class NodeCanvas_Framework_Internal_ReflectedFunction_EOverworldAreas : ReflectedFunction<EOverworldAreas> { }
        private class NodeCanvas_Framework_Internal_ReflectedFunction_EOverworldIndoorAreaEntances : ReflectedFunction<EOverworldIndoorAreaEntances> { }
        private class NodeCanvas_Framework_Internal_ReflectedFunction_EScenes : ReflectedFunction<EScenes> { }
        private class NodeCanvas_Framework_Internal_ReflectedFunction_LevelEndSequenceStage : ReflectedFunction<LevelEndSequenceStage> { }
        private class NodeCanvas_Framework_Internal_ReflectedFunction_LevelState : ReflectedFunction<LevelState> { }
        private class NodeCanvas_Framework_Internal_ReflectedFunction_LevelStateEnum : ReflectedFunction<LevelStateEnum> { }
        private class NodeCanvas_Framework_Internal_ReflectedFunction_TimeMachineStateID : ReflectedFunction<TimeMachineStateID> { }
        private class NodeCanvas_Framework_Internal_ReflectedFunction_LayerMask : ReflectedFunction<LayerMask> { }
        private class NodeCanvas_Framework_Internal_ReflectedFunction_AmbientMode : ReflectedFunction<AmbientMode> { }

        //NodeCanvas_Tasks_Actions_AddElementToList_1
        private class NodeCanvas_Tasks_Actions_AddElementToList_Boolean : AddElementToList<bool> { }
        /// <summary>
        /// Continues AddElementToList&lt;T&gt; after its Boolean entry above. From here on, each
        /// group opens with a marker comment and its Boolean line, and runs for 24 lines in the
        /// same order.
        /// </summary>
        private class NodeCanvas_Tasks_Actions_AddElementToList_Single : AddElementToList<float> { }
        private class NodeCanvas_Tasks_Actions_AddElementToList_Int32 : AddElementToList<int> { }
        private class NodeCanvas_Tasks_Actions_AddElementToList_String : AddElementToList<string> { }
        private class NodeCanvas_Tasks_Actions_AddElementToList_Vector2 : AddElementToList<Vector2> { }
        private class NodeCanvas_Tasks_Actions_AddElementToList_Vector3 : AddElementToList<Vector3> { }
        private class NodeCanvas_Tasks_Actions_AddElementToList_Vector4 : AddElementToList<Vector4> { }
        private class NodeCanvas_Tasks_Actions_AddElementToList_Quaternion : AddElementToList<Quaternion> { }
        private class NodeCanvas_Tasks_Actions_AddElementToList_AnimationCurve : AddElementToList<AnimationCurve> { }
        private class NodeCanvas_Tasks_Actions_AddElementToList_Keyframe : AddElementToList<Keyframe> { }
        private class NodeCanvas_Tasks_Actions_AddElementToList_Bounds : AddElementToList<Bounds> { }
        private class NodeCanvas_Tasks_Actions_AddElementToList_Color : AddElementToList<Color> { }
        private class NodeCanvas_Tasks_Actions_AddElementToList_Rect : AddElementToList<Rect> { }
        private class NodeCanvas_Tasks_Actions_AddElementToList_AttackTypes : AddElementToList<AttackTypes> { }
        private class NodeCanvas_Tasks_Actions_AddElementToList_EGameStats : AddElementToList<EGameStats> { }
        private class NodeCanvas_Tasks_Actions_AddElementToList_EOverworldAreas : AddElementToList<EOverworldAreas> { }
        private class NodeCanvas_Tasks_Actions_AddElementToList_EOverworldIndoorAreaEntances : AddElementToList<EOverworldIndoorAreaEntances> { }
        private class NodeCanvas_Tasks_Actions_AddElementToList_EScenes : AddElementToList<EScenes> { }
        private class NodeCanvas_Tasks_Actions_AddElementToList_LevelEndSequenceStage : AddElementToList<LevelEndSequenceStage> { }
        private class NodeCanvas_Tasks_Actions_AddElementToList_LevelState : AddElementToList<LevelState> { }
        private class NodeCanvas_Tasks_Actions_AddElementToList_LevelStateEnum : AddElementToList<LevelStateEnum> { }
        private class NodeCanvas_Tasks_Actions_AddElementToList_TimeMachineStateID : AddElementToList<TimeMachineStateID> { }
        private class NodeCanvas_Tasks_Actions_AddElementToList_LayerMask : AddElementToList<LayerMask> { }
        private class NodeCanvas_Tasks_Actions_AddElementToList_AmbientMode : AddElementToList<AmbientMode> { }
        // NodeCanvas_Tasks_Actions_PickListElement_1
        private class NodeCanvas_Tasks_Actions_PickListElement_Boolean : PickListElement<bool> { }
        /// <summary>
        /// PickListElement&lt;T&gt; group, in the same type order. A generic constraint on the base
        /// that rejected one of the listed types would break only that line, so all 24 compiling
        /// shows that this base accepts each listed type.
        /// </summary>
        private class NodeCanvas_Tasks_Actions_PickListElement_Single : PickListElement<float> { }
        private class NodeCanvas_Tasks_Actions_PickListElement_Int32 : PickListElement<int> { }
        private class NodeCanvas_Tasks_Actions_PickListElement_String : PickListElement<string> { }
        private class NodeCanvas_Tasks_Actions_PickListElement_Vector2 : PickListElement<Vector2> { }
        private class NodeCanvas_Tasks_Actions_PickListElement_Vector3 : PickListElement<Vector3> { }
        private class NodeCanvas_Tasks_Actions_PickListElement_Vector4 : PickListElement<Vector4> { }
        private class NodeCanvas_Tasks_Actions_PickListElement_Quaternion : PickListElement<Quaternion> { }
        private class NodeCanvas_Tasks_Actions_PickListElement_AnimationCurve : PickListElement<AnimationCurve> { }
        private class NodeCanvas_Tasks_Actions_PickListElement_Keyframe : PickListElement<Keyframe> { }
        private class NodeCanvas_Tasks_Actions_PickListElement_Bounds : PickListElement<Bounds> { }
        private class NodeCanvas_Tasks_Actions_PickListElement_Color : PickListElement<Color> { }
        private class NodeCanvas_Tasks_Actions_PickListElement_Rect : PickListElement<Rect> { }
        private class NodeCanvas_Tasks_Actions_PickListElement_AttackTypes : PickListElement<AttackTypes> { }
        private class NodeCanvas_Tasks_Actions_PickListElement_EGameStats : PickListElement<EGameStats> { }
        private class NodeCanvas_Tasks_Actions_PickListElement_EOverworldAreas : PickListElement<EOverworldAreas> { }
        private class NodeCanvas_Tasks_Actions_PickListElement_EOverworldIndoorAreaEntances : PickListElement<EOverworldIndoorAreaEntances> { }
        private class NodeCanvas_Tasks_Actions_PickListElement_EScenes : PickListElement<EScenes> { }
        private class NodeCanvas_Tasks_Actions_PickListElement_LevelEndSequenceStage : PickListElement<LevelEndSequenceStage> { }
        private class NodeCanvas_Tasks_Actions_PickListElement_LevelState : PickListElement<LevelState> { }
        private class NodeCanvas_Tasks_Actions_PickListElement_LevelStateEnum : PickListElement<LevelStateEnum> { }
        private class NodeCanvas_Tasks_Actions_PickListElement_TimeMachineStateID : PickListElement<TimeMachineStateID> { }
        private class NodeCanvas_Tasks_Actions_PickListElement_LayerMask : PickListElement<LayerMask> { }
        private class NodeCanvas_Tasks_Actions_PickListElement_AmbientMode : PickListElement<AmbientMode> { }
        // NodeCanvas_Tasks_Actions_PickRandomListElement_1
        private class NodeCanvas_Tasks_Actions_PickRandomListElement_Boolean : PickRandomListElement<bool> { }
        /// <summary>
        /// PickRandomListElement&lt;T&gt; closed over each type. Every nested class is private and
        /// referenced nowhere, so removing one drops only that closed base and causes no other
        /// compile error.
        /// </summary>
        private class NodeCanvas_Tasks_Actions_PickRandomListElement_Single : PickRandomListElement<float> { }
        private class NodeCanvas_Tasks_Actions_PickRandomListElement_Int32 : PickRandomListElement<int> { }
        private class NodeCanvas_Tasks_Actions_PickRandomListElement_String : PickRandomListElement<string> { }
        private class NodeCanvas_Tasks_Actions_PickRandomListElement_Vector2 : PickRandomListElement<Vector2> { }
        private class NodeCanvas_Tasks_Actions_PickRandomListElement_Vector3 : PickRandomListElement<Vector3> { }
        private class NodeCanvas_Tasks_Actions_PickRandomListElement_Vector4 : PickRandomListElement<Vector4> { }
        private class NodeCanvas_Tasks_Actions_PickRandomListElement_Quaternion : PickRandomListElement<Quaternion> { }
        private class NodeCanvas_Tasks_Actions_PickRandomListElement_AnimationCurve : PickRandomListElement<AnimationCurve> { }
        private class NodeCanvas_Tasks_Actions_PickRandomListElement_Keyframe : PickRandomListElement<Keyframe> { }
        private class NodeCanvas_Tasks_Actions_PickRandomListElement_Bounds : PickRandomListElement<Bounds> { }
        private class NodeCanvas_Tasks_Actions_PickRandomListElement_Color : PickRandomListElement<Color> { }
        private class NodeCanvas_Tasks_Actions_PickRandomListElement_Rect : PickRandomListElement<Rect> { }
        private class NodeCanvas_Tasks_Actions_PickRandomListElement_AttackTypes : PickRandomListElement<AttackTypes> { }
        private class NodeCanvas_Tasks_Actions_PickRandomListElement_EGameStats : PickRandomListElement<EGameStats> { }
        private class NodeCanvas_Tasks_Actions_PickRandomListElement_EOverworldAreas : PickRandomListElement<EOverworldAreas> { }
        private class NodeCanvas_Tasks_Actions_PickRandomListElement_EOverworldIndoorAreaEntances : PickRandomListElement<EOverworldIndoorAreaEntances> { }
        private class NodeCanvas_Tasks_Actions_PickRandomListElement_EScenes : PickRandomListElement<EScenes> { }
        private class NodeCanvas_Tasks_Actions_PickRandomListElement_LevelEndSequenceStage : PickRandomListElement<LevelEndSequenceStage> { }
        private class NodeCanvas_Tasks_Actions_PickRandomListElement_LevelState : PickRandomListElement<LevelState> { }
        private class NodeCanvas_Tasks_Actions_PickRandomListElement_LevelStateEnum : PickRandomListElement<LevelStateEnum> { }
        private class NodeCanvas_Tasks_Actions_PickRandomListElement_TimeMachineStateID : PickRandomListElement<TimeMachineStateID> { }
        private class NodeCanvas_Tasks_Actions_PickRandomListElement_LayerMask : PickRandomListElement<LayerMask> { }
        private class NodeCanvas_Tasks_Actions_PickRandomListElement_AmbientMode : PickRandomListElement<AmbientMode> { }
        // NodeCanvas_Tasks_Actions_RemoveElementFromList_1
        private class NodeCanvas_Tasks_Actions_RemoveElementFromList_Boolean : RemoveElementFromList<bool> { }
        /// <summary>
        /// RemoveElementFromList&lt;T&gt; group. Like the others, these classes add no members, so
        /// anything an instance would do comes entirely from the base type.
        /// </summary>
        private class NodeCanvas_Tasks_Actions_RemoveElementFromList_Single : RemoveElementFromList<float> { }
        private class NodeCanvas_Tasks_Actions_RemoveElementFromList_Int32 : RemoveElementFromList<int> { }
        private class NodeCanvas_Tasks_Actions_RemoveElementFromList_String : RemoveElementFromList<string> { }
        private class NodeCanvas_Tasks_Actions_RemoveElementFromList_Vector2 : RemoveElementFromList<Vector2> { }
        private class NodeCanvas_Tasks_Actions_RemoveElementFromList_Vector3 : RemoveElementFromList<Vector3> { }
        private class NodeCanvas_Tasks_Actions_RemoveElementFromList_Vector4 : RemoveElementFromList<Vector4> { }
        private class NodeCanvas_Tasks_Actions_RemoveElementFromList_Quaternion : RemoveElementFromList<Quaternion> { }
        private class NodeCanvas_Tasks_Actions_RemoveElementFromList_AnimationCurve : RemoveElementFromList<AnimationCurve> { }
        private class NodeCanvas_Tasks_Actions_RemoveElementFromList_Keyframe : RemoveElementFromList<Keyframe> { }
        private class NodeCanvas_Tasks_Actions_RemoveElementFromList_Bounds : RemoveElementFromList<Bounds> { }
        private class NodeCanvas_Tasks_Actions_RemoveElementFromList_Color : RemoveElementFromList<Color> { }
        private class NodeCanvas_Tasks_Actions_RemoveElementFromList_Rect : RemoveElementFromList<Rect> { }
        private class NodeCanvas_Tasks_Actions_RemoveElementFromList_AttackTypes : RemoveElementFromList<AttackTypes> { }
        private class NodeCanvas_Tasks_Actions_RemoveElementFromList_EGameStats : RemoveElementFromList<EGameStats> { }
        private class NodeCanvas_Tasks_Actions_RemoveElementFromList_EOverworldAreas : RemoveElementFromList<EOverworldAreas> { }
        private class NodeCanvas_Tasks_Actions_RemoveElementFromList_EOverworldIndoorAreaEntances : RemoveElementFromList<EOverworldIndoorAreaEntances> { }
        private class NodeCanvas_Tasks_Actions_RemoveElementFromList_EScenes : RemoveElementFromList<EScenes> { }
        private class NodeCanvas_Tasks_Actions_RemoveElementFromList_LevelEndSequenceStage : RemoveElementFromList<LevelEndSequenceStage> { }
        private class NodeCanvas_Tasks_Actions_RemoveElementFromList_LevelState : RemoveElementFromList<LevelState> { }
        private class NodeCanvas_Tasks_Actions_RemoveElementFromList_LevelStateEnum : RemoveElementFromList<LevelStateEnum> { }
        private class NodeCanvas_Tasks_Actions_RemoveElementFromList_TimeMachineStateID : RemoveElementFromList<TimeMachineStateID> { }
        private class NodeCanvas_Tasks_Actions_RemoveElementFromList_LayerMask : RemoveElementFromList<LayerMask> { }
        private class NodeCanvas_Tasks_Actions_RemoveElementFromList_AmbientMode : RemoveElementFromList<AmbientMode> { }
        // NodeCanvas_Tasks_Actions_SendEvent_1
        private class NodeCanvas_Tasks_Actions_SendEvent_Boolean : SendEvent<bool> { }
        /// <summary>
        /// SendEvent&lt;T&gt; here sits in a base list, so C# resolves it as a generic type, not as
        /// the SendEvent&lt;T&gt; methods named on Graph and GraphOwner above. The two sets of
        /// references are separate and both are kept.
        /// </summary>
        private class NodeCanvas_Tasks_Actions_SendEvent_Single : SendEvent<float> { }
        private class NodeCanvas_Tasks_Actions_SendEvent_Int32 : SendEvent<int> { }
        private class NodeCanvas_Tasks_Actions_SendEvent_String : SendEvent<string> { }
        private class NodeCanvas_Tasks_Actions_SendEvent_Vector2 : SendEvent<Vector2> { }
        private class NodeCanvas_Tasks_Actions_SendEvent_Vector3 : SendEvent<Vector3> { }
        private class NodeCanvas_Tasks_Actions_SendEvent_Vector4 : SendEvent<Vector4> { }
        private class NodeCanvas_Tasks_Actions_SendEvent_Quaternion : SendEvent<Quaternion> { }
        private class NodeCanvas_Tasks_Actions_SendEvent_AnimationCurve : SendEvent<AnimationCurve> { }
        private class NodeCanvas_Tasks_Actions_SendEvent_Keyframe : SendEvent<Keyframe> { }
        private class NodeCanvas_Tasks_Actions_SendEvent_Bounds : SendEvent<Bounds> { }
        private class NodeCanvas_Tasks_Actions_SendEvent_Color : SendEvent<Color> { }
        private class NodeCanvas_Tasks_Actions_SendEvent_Rect : SendEvent<Rect> { } 
        private class NodeCanvas_Tasks_Actions_SendEvent_AttackTypes : SendEvent<AttackTypes> { }
        private class NodeCanvas_Tasks_Actions_SendEvent_EGameStats : SendEvent<EGameStats> { }
        private class NodeCanvas_Tasks_Actions_SendEvent_EOverworldAreas : SendEvent<EOverworldAreas> { }
        private class NodeCanvas_Tasks_Actions_SendEvent_EOverworldIndoorAreaEntances : SendEvent<EOverworldIndoorAreaEntances> { }
        private class NodeCanvas_Tasks_Actions_SendEvent_EScenes : SendEvent<EScenes> { }
        private class NodeCanvas_Tasks_Actions_SendEvent_LevelEndSequenceStage : SendEvent<LevelEndSequenceStage> { }
        private class NodeCanvas_Tasks_Actions_SendEvent_LevelState : SendEvent<LevelState> { }
        private class NodeCanvas_Tasks_Actions_SendEvent_LevelStateEnum : SendEvent<LevelStateEnum> { }
        private class NodeCanvas_Tasks_Actions_SendEvent_TimeMachineStateID : SendEvent<TimeMachineStateID> { }
        private class NodeCanvas_Tasks_Actions_SendEvent_LayerMask : SendEvent<LayerMask> { }
        private class NodeCanvas_Tasks_Actions_SendEvent_AmbientMode : SendEvent<AmbientMode> { }
        // NodeCanvas_Tasks_Actions_SendEventToMultiple_1
        private class NodeCanvas_Tasks_Actions_SendEventToMultiple_Boolean : SendEventToMultiple<bool> { }
        /// <summary>
        /// SendEventToMultiple&lt;T&gt; group. The extra space after the colon on some lines below
        /// has no effect on what is declared.
        /// </summary>
        private class NodeCanvas_Tasks_Actions_SendEventToMultiple_Single : SendEventToMultiple<float> { }
        private class NodeCanvas_Tasks_Actions_SendEventToMultiple_Int32 : SendEventToMultiple<int> { }
        private class NodeCanvas_Tasks_Actions_SendEventToMultiple_String : SendEventToMultiple<string> { }
        private class NodeCanvas_Tasks_Actions_SendEventToMultiple_Vector2 : SendEventToMultiple<Vector2> { }
        private class NodeCanvas_Tasks_Actions_SendEventToMultiple_Vector3 : SendEventToMultiple<Vector3> { }
        private class NodeCanvas_Tasks_Actions_SendEventToMultiple_Vector4 : SendEventToMultiple<Vector4> { }
        private class NodeCanvas_Tasks_Actions_SendEventToMultiple_Quaternion : SendEventToMultiple<Quaternion> { }
        private class NodeCanvas_Tasks_Actions_SendEventToMultiple_AnimationCurve : SendEventToMultiple<AnimationCurve> { }
        private class NodeCanvas_Tasks_Actions_SendEventToMultiple_Keyframe : SendEventToMultiple<Keyframe> { }
        private class NodeCanvas_Tasks_Actions_SendEventToMultiple_Bounds : SendEventToMultiple<Bounds> { }
        private class NodeCanvas_Tasks_Actions_SendEventToMultiple_Color : SendEventToMultiple<Color> { }
        private class NodeCanvas_Tasks_Actions_SendEventToMultiple_Rect : SendEventToMultiple<Rect> { } 
        private class NodeCanvas_Tasks_Actions_SendEventToMultiple_AttackTypes : SendEventToMultiple<AttackTypes> { }
        private class NodeCanvas_Tasks_Actions_SendEventToMultiple_EGameStats :  SendEventToMultiple<EGameStats> { }
        private class NodeCanvas_Tasks_Actions_SendEventToMultiple_EOverworldAreas :  SendEventToMultiple<EOverworldAreas> { }
        private class NodeCanvas_Tasks_Actions_SendEventToMultiple_EOverworldIndoorAreaEntances :  SendEventToMultiple<EOverworldIndoorAreaEntances> { }
        private class NodeCanvas_Tasks_Actions_SendEventToMultiple_EScenes :  SendEventToMultiple<EScenes> { }
        private class NodeCanvas_Tasks_Actions_SendEventToMultiple_LevelEndSequenceStage :  SendEventToMultiple<LevelEndSequenceStage> { }
        private class NodeCanvas_Tasks_Actions_SendEventToMultiple_LevelState :  SendEventToMultiple<LevelState> { }
        private class NodeCanvas_Tasks_Actions_SendEventToMultiple_LevelStateEnum :  SendEventToMultiple<LevelStateEnum> { }
        private class NodeCanvas_Tasks_Actions_SendEventToMultiple_TimeMachineStateID :  SendEventToMultiple<TimeMachineStateID> { }
        private class NodeCanvas_Tasks_Actions_SendEventToMultiple_LayerMask :  SendEventToMultiple<LayerMask> { }
        private class NodeCanvas_Tasks_Actions_SendEventToMultiple_AmbientMode :  SendEventToMultiple<AmbientMode> { }
        // NodeCanvas_Tasks_Actions_SendMessage_1
        private class NodeCanvas_Tasks_Actions_SendMessage_Boolean : SendMessage<bool> { }
        /// <summary>
        /// SendMessage&lt;T&gt; group. Because it appears in a base list, the name is resolved as a
        /// type through the usings, so it does not conflict with any method of the same name.
        /// </summary>
        private class NodeCanvas_Tasks_Actions_SendMessage_Single : SendMessage<float> { }
        private class NodeCanvas_Tasks_Actions_SendMessage_Int32 : SendMessage<int> { }
        private class NodeCanvas_Tasks_Actions_SendMessage_String : SendMessage<string> { }
        private class NodeCanvas_Tasks_Actions_SendMessage_Vector2 : SendMessage<Vector2> { }
        private class NodeCanvas_Tasks_Actions_SendMessage_Vector3 : SendMessage<Vector3> { }
        private class NodeCanvas_Tasks_Actions_SendMessage_Vector4 : SendMessage<Vector4> { }
        private class NodeCanvas_Tasks_Actions_SendMessage_Quaternion : SendMessage<Quaternion> { }
        private class NodeCanvas_Tasks_Actions_SendMessage_AnimationCurve : SendMessage<AnimationCurve> { }
        private class NodeCanvas_Tasks_Actions_SendMessage_Keyframe : SendMessage<Keyframe> { }
        private class NodeCanvas_Tasks_Actions_SendMessage_Bounds : SendMessage<Bounds> { }
        private class NodeCanvas_Tasks_Actions_SendMessage_Color : SendMessage<Color> { }
        private class NodeCanvas_Tasks_Actions_SendMessage_Rect : SendMessage<Rect> { }
        private class NodeCanvas_Tasks_Actions_SendMessage_AttackTypes : SendMessage<AttackTypes> { }
        private class NodeCanvas_Tasks_Actions_SendMessage_EGameStats :  SendMessage<EGameStats> { }
        private class NodeCanvas_Tasks_Actions_SendMessage_EOverworldAreas :  SendMessage<EOverworldAreas> { }
        private class NodeCanvas_Tasks_Actions_SendMessage_EOverworldIndoorAreaEntances :  SendMessage<EOverworldIndoorAreaEntances> { }
        private class NodeCanvas_Tasks_Actions_SendMessage_EScenes :  SendMessage<EScenes> { }
        private class NodeCanvas_Tasks_Actions_SendMessage_LevelEndSequenceStage :  SendMessage<LevelEndSequenceStage> { }
        private class NodeCanvas_Tasks_Actions_SendMessage_LevelState :  SendMessage<LevelState> { }
        private class NodeCanvas_Tasks_Actions_SendMessage_LevelStateEnum :  SendMessage<LevelStateEnum> { }
        private class NodeCanvas_Tasks_Actions_SendMessage_TimeMachineStateID :  SendMessage<TimeMachineStateID> { }
        private class NodeCanvas_Tasks_Actions_SendMessage_LayerMask :  SendMessage<LayerMask> { }
        private class NodeCanvas_Tasks_Actions_SendMessage_AmbientMode :  SendMessage<AmbientMode> { }
        // NodeCanvas_Tasks_Actions_SetListElement_1
        private class NodeCanvas_Tasks_Actions_SetListElement_Boolean : SetListElement<bool> { }
        /// <summary>
        /// SetListElement&lt;T&gt; group, with the same 24 suffixes in the same order.
        /// </summary>
        private class NodeCanvas_Tasks_Actions_SetListElement_Single : SetListElement<float> { }
        private class NodeCanvas_Tasks_Actions_SetListElement_Int32 : SetListElement<int> { }
        private class NodeCanvas_Tasks_Actions_SetListElement_String : SetListElement<string> { }
        private class NodeCanvas_Tasks_Actions_SetListElement_Vector2 : SetListElement<Vector2> { }
        private class NodeCanvas_Tasks_Actions_SetListElement_Vector3 : SetListElement<Vector3> { }
        private class NodeCanvas_Tasks_Actions_SetListElement_Vector4 : SetListElement<Vector4> { }
        private class NodeCanvas_Tasks_Actions_SetListElement_Quaternion : SetListElement<Quaternion> { }
        private class NodeCanvas_Tasks_Actions_SetListElement_AnimationCurve : SetListElement<AnimationCurve> { }
        private class NodeCanvas_Tasks_Actions_SetListElement_Keyframe : SetListElement<Keyframe> { }
        private class NodeCanvas_Tasks_Actions_SetListElement_Bounds : SetListElement<Bounds> { }
        private class NodeCanvas_Tasks_Actions_SetListElement_Color : SetListElement<Color> { }
        private class NodeCanvas_Tasks_Actions_SetListElement_Rect : SetListElement<Rect> { }
        private class NodeCanvas_Tasks_Actions_SetListElement_AttackTypes : SetListElement<AttackTypes> { }
        private class NodeCanvas_Tasks_Actions_SetListElement_EGameStats :  SetListElement<EGameStats> { }
        private class NodeCanvas_Tasks_Actions_SetListElement_EOverworldAreas :  SetListElement<EOverworldAreas> { }
        private class NodeCanvas_Tasks_Actions_SetListElement_EOverworldIndoorAreaEntances :  SetListElement<EOverworldIndoorAreaEntances> { }
        private class NodeCanvas_Tasks_Actions_SetListElement_EScenes :  SetListElement<EScenes> { }
        private class NodeCanvas_Tasks_Actions_SetListElement_LevelEndSequenceStage :  SetListElement<LevelEndSequenceStage> { }
        private class NodeCanvas_Tasks_Actions_SetListElement_LevelState :  SetListElement<LevelState> { }
        private class NodeCanvas_Tasks_Actions_SetListElement_LevelStateEnum :  SetListElement<LevelStateEnum> { }
        private class NodeCanvas_Tasks_Actions_SetListElement_TimeMachineStateID :  SetListElement<TimeMachineStateID> { }
        private class NodeCanvas_Tasks_Actions_SetListElement_LayerMask :  SetListElement<LayerMask> { }
        private class NodeCanvas_Tasks_Actions_SetListElement_AmbientMode :  SetListElement<AmbientMode> { }
        // NodeCanvas_Tasks_Actions_SetVariable_1
        private class NodeCanvas_Tasks_Actions_SetVariable_Boolean : SetVariable<bool> { }
        /// <summary>
        /// SetVariable&lt;T&gt; group. It uses the same types as the blackboard
        /// GetVariable&lt;T&gt; and GetValue&lt;T&gt; calls, so a type added to the blackboard
        /// methods would also be added here to keep the lists parallel.
        /// </summary>
        private class NodeCanvas_Tasks_Actions_SetVariable_Single : SetVariable<float> { }
        private class NodeCanvas_Tasks_Actions_SetVariable_Int32 : SetVariable<int> { }
        private class NodeCanvas_Tasks_Actions_SetVariable_String : SetVariable<string> { }
        private class NodeCanvas_Tasks_Actions_SetVariable_Vector2 : SetVariable<Vector2> { }
        private class NodeCanvas_Tasks_Actions_SetVariable_Vector3 : SetVariable<Vector3> { }
        private class NodeCanvas_Tasks_Actions_SetVariable_Vector4 : SetVariable<Vector4> { }
        private class NodeCanvas_Tasks_Actions_SetVariable_Quaternion : SetVariable<Quaternion> { }
        private class NodeCanvas_Tasks_Actions_SetVariable_AnimationCurve : SetVariable<AnimationCurve> { }
        private class NodeCanvas_Tasks_Actions_SetVariable_Keyframe : SetVariable<Keyframe> { }
        private class NodeCanvas_Tasks_Actions_SetVariable_Bounds : SetVariable<Bounds> { }
        private class NodeCanvas_Tasks_Actions_SetVariable_Color : SetVariable<Color> { }
        private class NodeCanvas_Tasks_Actions_SetVariable_Rect : SetVariable<Rect> { }
        private class NodeCanvas_Tasks_Actions_SetVariable_AttackTypes : SetVariable<AttackTypes> { }
        private class NodeCanvas_Tasks_Actions_SetVariable_EGameStats :  SetVariable<EGameStats> { }
        private class NodeCanvas_Tasks_Actions_SetVariable_EOverworldAreas :  SetVariable<EOverworldAreas> { }
        private class NodeCanvas_Tasks_Actions_SetVariable_EOverworldIndoorAreaEntances :  SetVariable<EOverworldIndoorAreaEntances> { }
        private class NodeCanvas_Tasks_Actions_SetVariable_EScenes :  SetVariable<EScenes> { }
        private class NodeCanvas_Tasks_Actions_SetVariable_LevelEndSequenceStage :  SetVariable<LevelEndSequenceStage> { }
        private class NodeCanvas_Tasks_Actions_SetVariable_LevelState :  SetVariable<LevelState> { }
        private class NodeCanvas_Tasks_Actions_SetVariable_LevelStateEnum :  SetVariable<LevelStateEnum> { }
        private class NodeCanvas_Tasks_Actions_SetVariable_TimeMachineStateID :  SetVariable<TimeMachineStateID> { }
        private class NodeCanvas_Tasks_Actions_SetVariable_LayerMask :  SetVariable<LayerMask> { }
        private class NodeCanvas_Tasks_Actions_SetVariable_AmbientMode :  SetVariable<AmbientMode> { }
        // NodeCanvas_Tasks_Conditions_CheckCSharpEvent_1
        private class NodeCanvas_Tasks_Conditions_CheckCSharpEvent_Boolean : CheckCSharpEvent<bool> { }
        /// <summary>
        /// CheckCSharpEvent&lt;T&gt; closed over the list. The groups from here to the end use the
        /// same layout as the groups before them: a marker comment, then 24 lines in the fixed
        /// order.
        /// </summary>
        private class NodeCanvas_Tasks_Conditions_CheckCSharpEvent_Single : CheckCSharpEvent<float> { }
        private class NodeCanvas_Tasks_Conditions_CheckCSharpEvent_Int32 : CheckCSharpEvent<int> { }
        private class NodeCanvas_Tasks_Conditions_CheckCSharpEvent_String : CheckCSharpEvent<string> { }
        private class NodeCanvas_Tasks_Conditions_CheckCSharpEvent_Vector2 : CheckCSharpEvent<Vector2> { }
        private class NodeCanvas_Tasks_Conditions_CheckCSharpEvent_Vector3 : CheckCSharpEvent<Vector3> { }
        private class NodeCanvas_Tasks_Conditions_CheckCSharpEvent_Vector4 : CheckCSharpEvent<Vector4> { }
        private class NodeCanvas_Tasks_Conditions_CheckCSharpEvent_Quaternion : CheckCSharpEvent<Quaternion> { }
        private class NodeCanvas_Tasks_Conditions_CheckCSharpEvent_AnimationCurve : CheckCSharpEvent<AnimationCurve> { }
        private class NodeCanvas_Tasks_Conditions_CheckCSharpEvent_Keyframe : CheckCSharpEvent<Keyframe> { }
        private class NodeCanvas_Tasks_Conditions_CheckCSharpEvent_Bounds : CheckCSharpEvent<Bounds> { }
        private class NodeCanvas_Tasks_Conditions_CheckCSharpEvent_Color : CheckCSharpEvent<Color> { }
        private class NodeCanvas_Tasks_Conditions_CheckCSharpEvent_Rect : CheckCSharpEvent<Rect> { } 
        private class NodeCanvas_Tasks_Conditions_CheckCSharpEvent_AttackTypes : CheckCSharpEvent<AttackTypes> { }
        private class NodeCanvas_Tasks_Conditions_CheckCSharpEvent_EGameStats : CheckCSharpEvent<EGameStats> { }
        private class NodeCanvas_Tasks_Conditions_CheckCSharpEvent_EOverworldAreas : CheckCSharpEvent<EOverworldAreas> { }
        private class NodeCanvas_Tasks_Conditions_CheckCSharpEvent_EOverworldIndoorAreaEntances : CheckCSharpEvent<EOverworldIndoorAreaEntances> { }
        private class NodeCanvas_Tasks_Conditions_CheckCSharpEvent_EScenes : CheckCSharpEvent<EScenes> { }
        private class NodeCanvas_Tasks_Conditions_CheckCSharpEvent_LevelEndSequenceStage : CheckCSharpEvent<LevelEndSequenceStage> { }
        private class NodeCanvas_Tasks_Conditions_CheckCSharpEvent_LevelState : CheckCSharpEvent<LevelState> { }
        private class NodeCanvas_Tasks_Conditions_CheckCSharpEvent_LevelStateEnum : CheckCSharpEvent<LevelStateEnum> { }
        private class NodeCanvas_Tasks_Conditions_CheckCSharpEvent_TimeMachineStateID : CheckCSharpEvent<TimeMachineStateID> { }
        private class NodeCanvas_Tasks_Conditions_CheckCSharpEvent_LayerMask : CheckCSharpEvent<LayerMask> { }
        private class NodeCanvas_Tasks_Conditions_CheckCSharpEvent_AmbientMode : CheckCSharpEvent<AmbientMode> { }
        // NodeCanvas_Tasks_Conditions_CheckEvent_1
        private class NodeCanvas_Tasks_Conditions_CheckEvent_Boolean : CheckEvent<bool> { }
        /// <summary>
        /// CheckEvent&lt;T&gt; group. Each class name ends in the type argument's suffix, so
        /// checking this group takes only a comparison of the suffixes with any earlier group.
        /// </summary>
        private class NodeCanvas_Tasks_Conditions_CheckEvent_Single : CheckEvent<float> { }
        private class NodeCanvas_Tasks_Conditions_CheckEvent_Int32 : CheckEvent<int> { }
        private class NodeCanvas_Tasks_Conditions_CheckEvent_String : CheckEvent<string> { }
        private class NodeCanvas_Tasks_Conditions_CheckEvent_Vector2 : CheckEvent<Vector2> { }
        private class NodeCanvas_Tasks_Conditions_CheckEvent_Vector3 : CheckEvent<Vector3> { }
        private class NodeCanvas_Tasks_Conditions_CheckEvent_Vector4 : CheckEvent<Vector4> { }
        private class NodeCanvas_Tasks_Conditions_CheckEvent_Quaternion : CheckEvent<Quaternion> { }
        private class NodeCanvas_Tasks_Conditions_CheckEvent_AnimationCurve : CheckEvent<AnimationCurve> { }
        private class NodeCanvas_Tasks_Conditions_CheckEvent_Keyframe : CheckEvent<Keyframe> { }
        private class NodeCanvas_Tasks_Conditions_CheckEvent_Bounds : CheckEvent<Bounds> { }
        private class NodeCanvas_Tasks_Conditions_CheckEvent_Color : CheckEvent<Color> { }
        private class NodeCanvas_Tasks_Conditions_CheckEvent_Rect : CheckEvent<Rect> { } 
        private class NodeCanvas_Tasks_Conditions_CheckEvent_AttackTypes : CheckEvent<AttackTypes> { }
        private class NodeCanvas_Tasks_Conditions_CheckEvent_EGameStats : CheckEvent<EGameStats> { }
        private class NodeCanvas_Tasks_Conditions_CheckEvent_EOverworldAreas : CheckEvent<EOverworldAreas> { }
        private class NodeCanvas_Tasks_Conditions_CheckEvent_EOverworldIndoorAreaEntances : CheckEvent<EOverworldIndoorAreaEntances> { }
        private class NodeCanvas_Tasks_Conditions_CheckEvent_EScenes : CheckEvent<EScenes> { }
        private class NodeCanvas_Tasks_Conditions_CheckEvent_LevelEndSequenceStage : CheckEvent<LevelEndSequenceStage> { }
        private class NodeCanvas_Tasks_Conditions_CheckEvent_LevelState : CheckEvent<LevelState> { }
        private class NodeCanvas_Tasks_Conditions_CheckEvent_LevelStateEnum : CheckEvent<LevelStateEnum> { }
        private class NodeCanvas_Tasks_Conditions_CheckEvent_TimeMachineStateID : CheckEvent<TimeMachineStateID> { }
        private class NodeCanvas_Tasks_Conditions_CheckEvent_LayerMask : CheckEvent<LayerMask> { }
        private class NodeCanvas_Tasks_Conditions_CheckEvent_AmbientMode : CheckEvent<AmbientMode> { }
        // NodeCanvas_Tasks_Conditions_CheckEventValue_1
        private class NodeCanvas_Tasks_Conditions_CheckEventValue_Boolean : CheckEventValue<bool> { }
        /// <summary>
        /// CheckEventValue&lt;T&gt; group. Like the other bases, it is closed over reference types
        /// such as string and AnimationCurve as well as over structs, so the base must accept both
        /// kinds.
        /// </summary>
        private class NodeCanvas_Tasks_Conditions_CheckEventValue_Single : CheckEventValue<float> { }
        private class NodeCanvas_Tasks_Conditions_CheckEventValue_Int32 : CheckEventValue<int> { }
        private class NodeCanvas_Tasks_Conditions_CheckEventValue_String : CheckEventValue<string> { }
        private class NodeCanvas_Tasks_Conditions_CheckEventValue_Vector2 : CheckEventValue<Vector2> { }
        private class NodeCanvas_Tasks_Conditions_CheckEventValue_Vector3 : CheckEventValue<Vector3> { }
        private class NodeCanvas_Tasks_Conditions_CheckEventValue_Vector4 : CheckEventValue<Vector4> { }
        private class NodeCanvas_Tasks_Conditions_CheckEventValue_Quaternion : CheckEventValue<Quaternion> { }
        private class NodeCanvas_Tasks_Conditions_CheckEventValue_AnimationCurve : CheckEventValue<AnimationCurve> { }
        private class NodeCanvas_Tasks_Conditions_CheckEventValue_Keyframe : CheckEventValue<Keyframe> { }
        private class NodeCanvas_Tasks_Conditions_CheckEventValue_Bounds : CheckEventValue<Bounds> { }
        private class NodeCanvas_Tasks_Conditions_CheckEventValue_Color : CheckEventValue<Color> { }
        private class NodeCanvas_Tasks_Conditions_CheckEventValue_Rect : CheckEventValue<Rect> { } 
        private class NodeCanvas_Tasks_Conditions_CheckEventValue_AttackTypes : CheckEventValue<AttackTypes> { }
        private class NodeCanvas_Tasks_Conditions_CheckEventValue_EGameStats : CheckEventValue<EGameStats> { }
        private class NodeCanvas_Tasks_Conditions_CheckEventValue_EOverworldAreas : CheckEventValue<EOverworldAreas> { }
        private class NodeCanvas_Tasks_Conditions_CheckEventValue_EOverworldIndoorAreaEntances : CheckEventValue<EOverworldIndoorAreaEntances> { }
        private class NodeCanvas_Tasks_Conditions_CheckEventValue_EScenes : CheckEventValue<EScenes> { }
        private class NodeCanvas_Tasks_Conditions_CheckEventValue_LevelEndSequenceStage : CheckEventValue<LevelEndSequenceStage> { }
        private class NodeCanvas_Tasks_Conditions_CheckEventValue_LevelState : CheckEventValue<LevelState> { }
        private class NodeCanvas_Tasks_Conditions_CheckEventValue_LevelStateEnum : CheckEventValue<LevelStateEnum> { }
        private class NodeCanvas_Tasks_Conditions_CheckEventValue_TimeMachineStateID : CheckEventValue<TimeMachineStateID> { }
        private class NodeCanvas_Tasks_Conditions_CheckEventValue_LayerMask : CheckEventValue<LayerMask> { }
        private class NodeCanvas_Tasks_Conditions_CheckEventValue_AmbientMode : CheckEventValue<AmbientMode> { }
        // NodeCanvas_Tasks_Conditions_CheckStaticCSharpEvent_1
        private class NodeCanvas_Tasks_Conditions_CheckStaticCSharpEvent_Boolean : CheckStaticCSharpEvent<bool> { }
        /// <summary>
        /// CheckStaticCSharpEvent&lt;T&gt; group, with the same order and the same empty bodies.
        /// </summary>
        private class NodeCanvas_Tasks_Conditions_CheckStaticCSharpEvent_Single : CheckStaticCSharpEvent<float> { }
        private class NodeCanvas_Tasks_Conditions_CheckStaticCSharpEvent_Int32 : CheckStaticCSharpEvent<int> { }
        private class NodeCanvas_Tasks_Conditions_CheckStaticCSharpEvent_String : CheckStaticCSharpEvent<string> { }
        private class NodeCanvas_Tasks_Conditions_CheckStaticCSharpEvent_Vector2 : CheckStaticCSharpEvent<Vector2> { }
        private class NodeCanvas_Tasks_Conditions_CheckStaticCSharpEvent_Vector3 : CheckStaticCSharpEvent<Vector3> { }
        private class NodeCanvas_Tasks_Conditions_CheckStaticCSharpEvent_Vector4 : CheckStaticCSharpEvent<Vector4> { }
        private class NodeCanvas_Tasks_Conditions_CheckStaticCSharpEvent_Quaternion : CheckStaticCSharpEvent<Quaternion> { }
        private class NodeCanvas_Tasks_Conditions_CheckStaticCSharpEvent_AnimationCurve : CheckStaticCSharpEvent<AnimationCurve> { }
        private class NodeCanvas_Tasks_Conditions_CheckStaticCSharpEvent_Keyframe : CheckStaticCSharpEvent<Keyframe> { }
        private class NodeCanvas_Tasks_Conditions_CheckStaticCSharpEvent_Bounds : CheckStaticCSharpEvent<Bounds> { }
        private class NodeCanvas_Tasks_Conditions_CheckStaticCSharpEvent_Color : CheckStaticCSharpEvent<Color> { }
        private class NodeCanvas_Tasks_Conditions_CheckStaticCSharpEvent_Rect : CheckStaticCSharpEvent<Rect> { } 
        private class NodeCanvas_Tasks_Conditions_CheckStaticCSharpEvent_AttackTypes : CheckStaticCSharpEvent<AttackTypes> { }
        private class NodeCanvas_Tasks_Conditions_CheckStaticCSharpEvent_EGameStats : CheckStaticCSharpEvent<EGameStats> { }
        private class NodeCanvas_Tasks_Conditions_CheckStaticCSharpEvent_EOverworldAreas : CheckStaticCSharpEvent<EOverworldAreas> { }
        private class NodeCanvas_Tasks_Conditions_CheckStaticCSharpEvent_EOverworldIndoorAreaEntances : CheckStaticCSharpEvent<EOverworldIndoorAreaEntances> { }
        private class NodeCanvas_Tasks_Conditions_CheckStaticCSharpEvent_EScenes : CheckStaticCSharpEvent<EScenes> { }
        private class NodeCanvas_Tasks_Conditions_CheckStaticCSharpEvent_LevelEndSequenceStage : CheckStaticCSharpEvent<LevelEndSequenceStage> { }
        private class NodeCanvas_Tasks_Conditions_CheckStaticCSharpEvent_LevelState : CheckStaticCSharpEvent<LevelState> { }
        private class NodeCanvas_Tasks_Conditions_CheckStaticCSharpEvent_LevelStateEnum : CheckStaticCSharpEvent<LevelStateEnum> { }
        private class NodeCanvas_Tasks_Conditions_CheckStaticCSharpEvent_TimeMachineStateID : CheckStaticCSharpEvent<TimeMachineStateID> { }
        private class NodeCanvas_Tasks_Conditions_CheckStaticCSharpEvent_LayerMask : CheckStaticCSharpEvent<LayerMask> { }
        private class NodeCanvas_Tasks_Conditions_CheckStaticCSharpEvent_AmbientMode : CheckStaticCSharpEvent<AmbientMode> { }
        // NodeCanvas_Tasks_Conditions_CheckVariable_1
        private class NodeCanvas_Tasks_Conditions_CheckVariable_Boolean : CheckVariable<bool> { }
        /// <summary>
        /// CheckVariable&lt;T&gt; closed over each type. Together with SetVariable&lt;T&gt; and the
        /// blackboard calls, it is one of several places that the list of blackboard types feeds.
        /// </summary>
        private class NodeCanvas_Tasks_Conditions_CheckVariable_Single : CheckVariable<float> { }
        private class NodeCanvas_Tasks_Conditions_CheckVariable_Int32 : CheckVariable<int> { }
        private class NodeCanvas_Tasks_Conditions_CheckVariable_String : CheckVariable<string> { }
        private class NodeCanvas_Tasks_Conditions_CheckVariable_Vector2 : CheckVariable<Vector2> { }
        private class NodeCanvas_Tasks_Conditions_CheckVariable_Vector3 : CheckVariable<Vector3> { }
        private class NodeCanvas_Tasks_Conditions_CheckVariable_Vector4 : CheckVariable<Vector4> { }
        private class NodeCanvas_Tasks_Conditions_CheckVariable_Quaternion : CheckVariable<Quaternion> { }
        private class NodeCanvas_Tasks_Conditions_CheckVariable_AnimationCurve : CheckVariable<AnimationCurve> { }
        private class NodeCanvas_Tasks_Conditions_CheckVariable_Keyframe : CheckVariable<Keyframe> { }
        private class NodeCanvas_Tasks_Conditions_CheckVariable_Bounds : CheckVariable<Bounds> { }
        private class NodeCanvas_Tasks_Conditions_CheckVariable_Color : CheckVariable<Color> { }
        private class NodeCanvas_Tasks_Conditions_CheckVariable_Rect : CheckVariable<Rect> { } 
        private class NodeCanvas_Tasks_Conditions_CheckVariable_AttackTypes : CheckVariable<AttackTypes> { }
        private class NodeCanvas_Tasks_Conditions_CheckVariable_EGameStats : CheckVariable<EGameStats> { }
        private class NodeCanvas_Tasks_Conditions_CheckVariable_EOverworldAreas : CheckVariable<EOverworldAreas> { }
        private class NodeCanvas_Tasks_Conditions_CheckVariable_EOverworldIndoorAreaEntances : CheckVariable<EOverworldIndoorAreaEntances> { }
        private class NodeCanvas_Tasks_Conditions_CheckVariable_EScenes : CheckVariable<EScenes> { }
        private class NodeCanvas_Tasks_Conditions_CheckVariable_LevelEndSequenceStage : CheckVariable<LevelEndSequenceStage> { }
        private class NodeCanvas_Tasks_Conditions_CheckVariable_LevelState : CheckVariable<LevelState> { }
        private class NodeCanvas_Tasks_Conditions_CheckVariable_LevelStateEnum : CheckVariable<LevelStateEnum> { }
        private class NodeCanvas_Tasks_Conditions_CheckVariable_TimeMachineStateID : CheckVariable<TimeMachineStateID> { }
        private class NodeCanvas_Tasks_Conditions_CheckVariable_LayerMask : CheckVariable<LayerMask> { }
        private class NodeCanvas_Tasks_Conditions_CheckVariable_AmbientMode : CheckVariable<AmbientMode> { }
        // NodeCanvas_Tasks_Conditions_ListContainsElement_1
        private class NodeCanvas_Tasks_Conditions_ListContainsElement_Boolean : ListContainsElement<bool> { }
        /// <summary>
        /// ListContainsElement&lt;T&gt; is the last group. Like the other list-handling groups, it
        /// closes the base over each element type, not over a list type.
        /// </summary>
        private class NodeCanvas_Tasks_Conditions_ListContainsElement_Single : ListContainsElement<float> { }
        private class NodeCanvas_Tasks_Conditions_ListContainsElement_Int32 : ListContainsElement<int> { }
        private class NodeCanvas_Tasks_Conditions_ListContainsElement_String : ListContainsElement<string> { }
        private class NodeCanvas_Tasks_Conditions_ListContainsElement_Vector2 : ListContainsElement<Vector2> { }
        private class NodeCanvas_Tasks_Conditions_ListContainsElement_Vector3 : ListContainsElement<Vector3> { }
        private class NodeCanvas_Tasks_Conditions_ListContainsElement_Vector4 : ListContainsElement<Vector4> { }
        private class NodeCanvas_Tasks_Conditions_ListContainsElement_Quaternion : ListContainsElement<Quaternion> { }
        private class NodeCanvas_Tasks_Conditions_ListContainsElement_AnimationCurve : ListContainsElement<AnimationCurve> { }
        private class NodeCanvas_Tasks_Conditions_ListContainsElement_Keyframe : ListContainsElement<Keyframe> { }
        private class NodeCanvas_Tasks_Conditions_ListContainsElement_Bounds : ListContainsElement<Bounds> { }
        private class NodeCanvas_Tasks_Conditions_ListContainsElement_Color : ListContainsElement<Color> { }
        private class NodeCanvas_Tasks_Conditions_ListContainsElement_Rect : ListContainsElement<Rect> { }
        private class NodeCanvas_Tasks_Conditions_ListContainsElement_AttackTypes : ListContainsElement<AttackTypes> { }
        private class NodeCanvas_Tasks_Conditions_ListContainsElement_EGameStats : ListContainsElement<EGameStats> { }
        private class NodeCanvas_Tasks_Conditions_ListContainsElement_EOverworldAreas : ListContainsElement<EOverworldAreas> { }
        private class NodeCanvas_Tasks_Conditions_ListContainsElement_EOverworldIndoorAreaEntances : ListContainsElement<EOverworldIndoorAreaEntances> { }
        private class NodeCanvas_Tasks_Conditions_ListContainsElement_EScenes : ListContainsElement<EScenes> { }
        private class NodeCanvas_Tasks_Conditions_ListContainsElement_LevelEndSequenceStage : ListContainsElement<LevelEndSequenceStage> { }
        private class NodeCanvas_Tasks_Conditions_ListContainsElement_LevelState : ListContainsElement<LevelState> { }
        private class NodeCanvas_Tasks_Conditions_ListContainsElement_LevelStateEnum : ListContainsElement<LevelStateEnum> { }
        private class NodeCanvas_Tasks_Conditions_ListContainsElement_TimeMachineStateID : ListContainsElement<TimeMachineStateID> { }
        private class NodeCanvas_Tasks_Conditions_ListContainsElement_LayerMask : ListContainsElement<LayerMask> { }
        /// <summary>
        /// Last entry of the last group. Each of the 19 groups and each of the method lists ends
        /// with AmbientMode, so a new type appended to the list goes after it in every one of them.
        /// </summary>
        private class NodeCanvas_Tasks_Conditions_ListContainsElement_AmbientMode : ListContainsElement<AmbientMode> { }
    }
}
