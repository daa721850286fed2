// Stand-in of the Unity engine: the Playables graph (Playable, ScriptPlayable, PlayableGraph, PlayableBehaviour, outputs), evaluated in code.
using System;
using System.Collections.Generic;

namespace UnityEngine.Playables
{
	public enum PlayState { Paused = 0, Playing = 1, Delayed = 2 }

	public enum DirectorWrapMode { Hold = 0, Loop = 1, None = 2 }

	public enum DirectorUpdateMode { DSPClock = 0, GameTime = 1, UnscaledGameTime = 2, Manual = 3 }

	internal class PlayableNode
	{
		internal GraphData graph;
		internal object behaviour;
		internal readonly List<PlayableNode> inputs = new List<PlayableNode>();
		internal readonly List<float> weights = new List<float>();
		internal readonly List<PlayableNode> outputs = new List<PlayableNode>();
		internal double time;
		internal double previousTime;
		internal double duration = double.MaxValue;
		internal double speed = 1.0;
		internal PlayState playState = PlayState.Playing;
		internal bool notifiedPlaying;
		internal bool done;
		internal bool destroyed;
		internal bool externalTime;
		internal int preparedEvaluation = -1;
		internal int processedEvaluation = -1;

		internal IPlayableBehaviour Behaviour
		{
			get { return behaviour as IPlayableBehaviour; }
		}
	}

	internal class OutputData
	{
		internal GraphData graph;
		internal string name;
		internal PlayableNode source;
		internal int sourceInputPort = -1;
		internal object userData;
		internal float weight = 1f;
		internal Object referenceObject;
	}

	internal class GraphData
	{
		internal string name;
		internal readonly List<PlayableNode> nodes = new List<PlayableNode>();
		internal readonly List<OutputData> outputs = new List<OutputData>();
		internal bool playing;
		internal bool started;
		internal bool destroyed;
		internal int evaluation;
		internal DirectorUpdateMode updateMode = DirectorUpdateMode.GameTime;
	}

	public interface IPlayableBehaviour
	{
		void OnGraphStart(Playable playable);
		void OnGraphStop(Playable playable);
		void OnPlayableCreate(Playable playable);
		void OnPlayableDestroy(Playable playable);
		void OnBehaviourPlay(Playable playable, FrameData info);
		void OnBehaviourPause(Playable playable, FrameData info);
		void PrepareFrame(Playable playable, FrameData info);
		void ProcessFrame(Playable playable, FrameData info, object playerData);
	}

	public interface IPlayable
	{
		PlayableHandle GetHandle();
	}

	public interface IPlayableOutput
	{
		PlayableOutputHandle GetHandle();
	}

	public interface IPlayableAsset
	{
		double duration { get; }
		Playable CreatePlayable(PlayableGraph graph, GameObject owner);
	}

	public struct PlayableHandle : IEquatable<PlayableHandle>
	{
		internal PlayableNode m_Node;

		internal PlayableHandle(PlayableNode node)
		{
			m_Node = node;
		}

		public static PlayableHandle Null
		{
			get { return default(PlayableHandle); }
		}

		public bool IsValid()
		{
			return m_Node != null && !m_Node.destroyed;
		}

		public bool Equals(PlayableHandle other)
		{
			return m_Node == other.m_Node;
		}

		public override bool Equals(object obj)
		{
			return obj is PlayableHandle && Equals((PlayableHandle)obj);
		}

		public override int GetHashCode()
		{
			return m_Node == null ? 0 : m_Node.GetHashCode();
		}
	}

	public struct PlayableOutputHandle
	{
		internal OutputData m_Output;

		internal PlayableOutputHandle(OutputData output)
		{
			m_Output = output;
		}
	}

	public enum FrameEvaluationType { Evaluate = 0, Playback = 1 }

	public struct FrameData
	{
		internal ulong m_FrameId;
		internal float m_DeltaTime;
		internal float m_Weight;
		internal float m_EffectiveWeight;
		internal float m_EffectiveSpeed;
		internal FrameEvaluationType m_EvaluationType;
		internal bool m_SeekOccurred;
		internal bool m_TimeLooped;
		internal bool m_TimeHeld;
		internal PlayableOutput m_Output;
		internal PlayState m_EffectivePlayState;
	}

	public struct Playable : IPlayable, IEquatable<Playable>
	{
		internal readonly PlayableNode m_Node;

		internal Playable(PlayableNode node)
		{
			m_Node = node;
		}

		public static Playable Null
		{
			get { return default(Playable); }
		}

		public static Playable Create(PlayableGraph graph, int inputCount = 0)
		{
			return new Playable(graph.CreateNode(null, inputCount));
		}

		public PlayableHandle GetHandle()
		{
			return new PlayableHandle(m_Node);
		}

		public bool Equals(Playable other)
		{
			return m_Node == other.m_Node;
		}

		public override bool Equals(object obj)
		{
			return obj is Playable && Equals((Playable)obj);
		}

		public override int GetHashCode()
		{
			return m_Node == null ? 0 : m_Node.GetHashCode();
		}
	}

	public struct ScriptPlayable<T> : IPlayable, IEquatable<ScriptPlayable<T>> where T : class, IPlayableBehaviour, new()
	{
		internal readonly PlayableNode m_Node;

		internal ScriptPlayable(PlayableNode node)
		{
			m_Node = node;
		}

		public static ScriptPlayable<T> Null
		{
			get { return default(ScriptPlayable<T>); }
		}

		public static ScriptPlayable<T> Create(PlayableGraph graph, int inputCount = 0)
		{
			return Make(graph, new T(), inputCount);
		}

		public static ScriptPlayable<T> Create(PlayableGraph graph, T template, int inputCount = 0)
		{
			T behaviour;
			if (template == null)
				behaviour = new T();
			else if (template is ICloneable)
				behaviour = (T)((ICloneable)template).Clone();
			else
				behaviour = template;
			return Make(graph, behaviour, inputCount);
		}

		static ScriptPlayable<T> Make(PlayableGraph graph, T behaviour, int inputCount)
		{
			PlayableNode node = graph.CreateNode(behaviour, inputCount);
			ScriptPlayable<T> playable = new ScriptPlayable<T>(node);
			behaviour.OnPlayableCreate(playable);
			return playable;
		}

		public T GetBehaviour()
		{
			return m_Node == null || m_Node.destroyed ? null : m_Node.behaviour as T;
		}

		public PlayableHandle GetHandle()
		{
			return new PlayableHandle(m_Node);
		}

		public static implicit operator Playable(ScriptPlayable<T> playable)
		{
			return new Playable(playable.m_Node);
		}

		public static explicit operator ScriptPlayable<T>(Playable playable)
		{
			if (playable.m_Node != null && !(playable.m_Node.behaviour is T))
				throw new InvalidCastException("Can't set handle: the playable is not a ScriptPlayable<" + typeof(T).Name + ">");
			return new ScriptPlayable<T>(playable.m_Node);
		}

		public bool Equals(ScriptPlayable<T> other)
		{
			return m_Node == other.m_Node;
		}

		public override bool Equals(object obj)
		{
			return obj is ScriptPlayable<T> && Equals((ScriptPlayable<T>)obj);
		}

		public override int GetHashCode()
		{
			return m_Node == null ? 0 : m_Node.GetHashCode();
		}
	}

	public static class PlayableExtensions
	{
		static PlayableNode Node<U>(U playable) where U : struct, IPlayable
		{
			PlayableNode node = playable.GetHandle().m_Node;
			if (node == null || node.destroyed)
				throw new InvalidOperationException("This Playable is invalid or has been destroyed.");
			return node;
		}

		public static bool IsValid<U>(this U playable) where U : struct, IPlayable
		{
			return playable.GetHandle().IsValid();
		}

		public static void Destroy<U>(this U playable) where U : struct, IPlayable
		{
			PlayableNode node = Node(playable);
			node.graph.DestroyNode(node);
		}

		public static int GetInputCount<U>(this U playable) where U : struct, IPlayable
		{
			return Node(playable).inputs.Count;
		}

		public static Playable GetInput<U>(this U playable, int inputPort) where U : struct, IPlayable
		{
			PlayableNode node = Node(playable);
			return inputPort >= 0 && inputPort < node.inputs.Count ? new Playable(node.inputs[inputPort]) : Playable.Null;
		}

		public static float GetInputWeight<U>(this U playable, int inputIndex) where U : struct, IPlayable
		{
			PlayableNode node = Node(playable);
			return inputIndex >= 0 && inputIndex < node.weights.Count ? node.weights[inputIndex] : 0f;
		}

		public static void SetInputWeight<U>(this U playable, int inputIndex, float weight) where U : struct, IPlayable
		{
			PlayableNode node = Node(playable);
			if (inputIndex >= 0 && inputIndex < node.weights.Count)
				node.weights[inputIndex] = weight;
		}

		public static int AddInput<U, V>(this U playable, V sourcePlayable, int sourceOutputIndex, float weight = 0f) where U : struct, IPlayable where V : struct, IPlayable
		{
			PlayableNode node = Node(playable);
			int index = node.inputs.Count;
			node.graph.Connect(Node(sourcePlayable), node, index, weight);
			return index;
		}

		public static double GetTime<U>(this U playable) where U : struct, IPlayable
		{
			return Node(playable).time;
		}

		public static void SetTime<U>(this U playable, double value) where U : struct, IPlayable
		{
			PlayableNode node = Node(playable);
			node.previousTime = value;
			node.time = value;
		}

		public static void SetDuration<U>(this U playable, double value) where U : struct, IPlayable
		{
			Node(playable).duration = value;
		}

		public static void Play<U>(this U playable) where U : struct, IPlayable
		{
			PlayableNode node = Node(playable);
			node.graph.SetPlayState(node, PlayState.Playing, default(FrameData));
		}

		public static void Pause<U>(this U playable) where U : struct, IPlayable
		{
			PlayableNode node = Node(playable);
			node.graph.SetPlayState(node, PlayState.Paused, default(FrameData));
		}
	}

	public struct PlayableOutput : IPlayableOutput
	{
		internal readonly OutputData m_Output;

		internal PlayableOutput(OutputData output)
		{
			m_Output = output;
		}

		public static PlayableOutput Null
		{
			get { return default(PlayableOutput); }
		}

		public PlayableOutputHandle GetHandle()
		{
			return new PlayableOutputHandle(m_Output);
		}
	}

	public struct ScriptPlayableOutput : IPlayableOutput
	{
		internal readonly OutputData m_Output;

		internal ScriptPlayableOutput(OutputData output)
		{
			m_Output = output;
		}

		public static ScriptPlayableOutput Null
		{
			get { return default(ScriptPlayableOutput); }
		}

		public static ScriptPlayableOutput Create(PlayableGraph graph, string name)
		{
			return new ScriptPlayableOutput(graph.CreateOutput(name));
		}

		public PlayableOutputHandle GetHandle()
		{
			return new PlayableOutputHandle(m_Output);
		}
	}

	public static class PlayableOutputExtensions
	{
		static OutputData Data<U>(U output) where U : struct, IPlayableOutput
		{
			OutputData data = output.GetHandle().m_Output;
			if (data == null)
				throw new InvalidOperationException("This PlayableOutput is invalid.");
			return data;
		}

		public static void SetSourcePlayable<U, V>(this U output, V value) where U : struct, IPlayableOutput where V : struct, IPlayable
		{
			Data(output).source = value.GetHandle().m_Node;
		}

		public static void SetSourcePlayable<U, V>(this U output, V value, int port) where U : struct, IPlayableOutput where V : struct, IPlayable
		{
			OutputData data = Data(output);
			data.source = value.GetHandle().m_Node;
			data.sourceInputPort = port;
		}

		public static void SetUserData<U>(this U output, object value) where U : struct, IPlayableOutput
		{
			Data(output).userData = value;
		}

		public static Object GetReferenceObject<U>(this U output) where U : struct, IPlayableOutput
		{
			return Data(output).referenceObject;
		}

		public static void SetReferenceObject<U>(this U output, Object value) where U : struct, IPlayableOutput
		{
			Data(output).referenceObject = value;
		}
	}

	public struct PlayableGraph
	{
		internal readonly GraphData m_Data;

		internal PlayableGraph(GraphData data)
		{
			m_Data = data;
		}

		public static PlayableGraph Create()
		{
			return Create(null);
		}

		public static PlayableGraph Create(string name)
		{
			return new PlayableGraph(new GraphData { name = name });
		}

		GraphData Data
		{
			get
			{
				if (m_Data == null || m_Data.destroyed)
					throw new InvalidOperationException("The PlayableGraph is invalid. Has it been destroyed?");
				return m_Data;
			}
		}

		public bool IsValid()
		{
			return m_Data != null && !m_Data.destroyed;
		}

		public int GetOutputCount()
		{
			return Data.outputs.Count;
		}

		public PlayableOutput GetOutput(int index)
		{
			return index >= 0 && index < Data.outputs.Count ? new PlayableOutput(Data.outputs[index]) : PlayableOutput.Null;
		}

		public void SetTimeUpdateMode(DirectorUpdateMode value)
		{
			Data.updateMode = value;
		}

		internal PlayableNode CreateNode(object behaviour, int inputCount)
		{
			PlayableNode node = new PlayableNode { graph = Data, behaviour = behaviour };
			for (int i = 0; i < inputCount; i++)
			{
				node.inputs.Add(null);
				node.weights.Add(0f);
			}
			Data.nodes.Add(node);
			return node;
		}

		internal OutputData CreateOutput(string name)
		{
			OutputData output = new OutputData { graph = Data, name = name };
			Data.outputs.Add(output);
			return output;
		}

		public bool Connect<U, V>(U source, int sourceOutputPort, V destination, int destinationInputPort) where U : struct, IPlayable where V : struct, IPlayable
		{
			PlayableNode from = source.GetHandle().m_Node;
			PlayableNode to = destination.GetHandle().m_Node;
			if (from == null || to == null)
				return false;
			Data.Connect(from, to, destinationInputPort, 0f);
			return true;
		}

		public void Play()
		{
			GraphData data = Data;
			if (data.playing)
				return;
			data.playing = true;
			if (!data.started)
			{
				data.started = true;
				foreach (PlayableNode node in data.nodes.ToArray())
				{
					if (node.Behaviour != null && !node.destroyed)
						node.Behaviour.OnGraphStart(new Playable(node));
				}
			}
			foreach (PlayableNode node in data.nodes.ToArray())
			{
				if (node.playState == PlayState.Playing)
					data.NotifyPlay(node, default(FrameData));
			}
		}

		public void Stop()
		{
			GraphData data = Data;
			if (!data.started && !data.playing)
				return;
			foreach (PlayableNode node in data.nodes.ToArray())
				data.NotifyPause(node, default(FrameData));
			data.playing = false;
			if (data.started)
			{
				data.started = false;
				foreach (PlayableNode node in data.nodes.ToArray())
				{
					if (node.Behaviour != null && !node.destroyed)
						node.Behaviour.OnGraphStop(new Playable(node));
				}
			}
		}

		internal void Pause()
		{
			GraphData data = Data;
			if (!data.playing)
				return;
			foreach (PlayableNode node in data.nodes.ToArray())
				data.NotifyPause(node, default(FrameData));
			data.playing = false;
		}

		public void Evaluate(float deltaTime)
		{
			Data.Evaluate(deltaTime, FrameEvaluationType.Evaluate);
		}

		internal void Tick(float deltaTime)
		{
			Data.Evaluate(deltaTime, FrameEvaluationType.Playback);
		}

		public void Destroy()
		{
			GraphData data = Data;
			Stop();
			foreach (PlayableNode node in data.nodes.ToArray())
				data.DestroyNode(node);
			data.outputs.Clear();
			data.destroyed = true;
		}
	}

	internal static class GraphDataExtensions
	{
		internal static void Connect(this GraphData graph, PlayableNode from, PlayableNode to, int port, float weight)
		{
			while (to.inputs.Count <= port)
			{
				to.inputs.Add(null);
				to.weights.Add(0f);
			}
			if (to.inputs[port] != null)
				to.inputs[port].outputs.Remove(to);
			to.inputs[port] = from;
			to.weights[port] = weight;
			from.outputs.Add(to);
		}

		internal static void DestroyNode(this GraphData graph, PlayableNode node)
		{
			if (node.destroyed)
				return;
			if (graph.playing)
				graph.NotifyPause(node, default(FrameData));
			if (node.Behaviour != null)
			{
				if (graph.started)
					node.Behaviour.OnGraphStop(new Playable(node));
				node.Behaviour.OnPlayableDestroy(new Playable(node));
			}
			foreach (PlayableNode input in node.inputs)
			{
				if (input != null)
					input.outputs.Remove(node);
			}
			foreach (PlayableNode output in node.outputs)
			{
				int index = output.inputs.IndexOf(node);
				if (index >= 0)
					output.inputs[index] = null;
			}
			node.destroyed = true;
			graph.nodes.Remove(node);
		}

		internal static void NotifyPlay(this GraphData graph, PlayableNode node, FrameData info)
		{
			if (node.notifiedPlaying || node.destroyed)
				return;
			node.notifiedPlaying = true;
			if (node.Behaviour != null)
			{
				info.m_EffectivePlayState = PlayState.Playing;
				node.Behaviour.OnBehaviourPlay(new Playable(node), info);
			}
		}

		internal static void NotifyPause(this GraphData graph, PlayableNode node, FrameData info)
		{
			if (!node.notifiedPlaying || node.destroyed)
				return;
			node.notifiedPlaying = false;
			if (node.Behaviour != null)
			{
				info.m_EffectivePlayState = PlayState.Paused;
				node.Behaviour.OnBehaviourPause(new Playable(node), info);
			}
		}

		internal static void SetPlayState(this GraphData graph, PlayableNode node, PlayState state, FrameData info)
		{
			node.playState = state;
			if (!graph.playing)
				return;
			if (state == PlayState.Playing)
				graph.NotifyPlay(node, info);
			else
				graph.NotifyPause(node, info);
		}

		internal static void Evaluate(this GraphData graph, float deltaTime, FrameEvaluationType type)
		{
			graph.evaluation++;
			int evaluation = graph.evaluation;
			foreach (OutputData output in graph.outputs.ToArray())
			{
				if (output.source == null || output.source.destroyed)
					continue;
				FrameData info = new FrameData
				{
					m_FrameId = (ulong)Time.frameCount,
					m_DeltaTime = deltaTime,
					m_Weight = output.weight,
					m_EffectiveWeight = output.weight,
					m_EffectiveSpeed = 1f,
					m_EvaluationType = type,
					m_Output = new PlayableOutput(output),
					m_EffectivePlayState = graph.playing ? PlayState.Playing : PlayState.Paused
				};
				Prepare(graph, output.source, output.sourceInputPort, info, evaluation, 1f);
				Process(graph, output.source, output.sourceInputPort, info, output.userData, evaluation, 1f);
			}
		}

		static void Prepare(GraphData graph, PlayableNode node, int port, FrameData info, int evaluation, float weight)
		{
			if (node == null || node.destroyed)
				return;
			if (node.preparedEvaluation != evaluation)
			{
				node.preparedEvaluation = evaluation;
				if (!node.externalTime && node.playState == PlayState.Playing && info.m_DeltaTime != 0f)
				{
					node.previousTime = node.time;
					node.time += info.m_DeltaTime * node.speed;
					if (node.duration > 0 && node.duration < double.MaxValue && node.time >= node.duration)
						node.done = true;
				}
				FrameData own = info;
				own.m_Weight = weight;
				own.m_EffectiveWeight = info.m_EffectiveWeight * weight;
				own.m_EffectiveSpeed = (float)(info.m_EffectiveSpeed * node.speed);
				if (node.Behaviour != null)
					node.Behaviour.PrepareFrame(new Playable(node), own);
			}
			for (int i = 0; i < node.inputs.Count; i++)
			{
				if (port >= 0 && i != port && node.outputs.Count == 0)
					continue;
				Prepare(graph, node.inputs[i], -1, info, evaluation, node.weights[i]);
			}
		}

		static void Process(GraphData graph, PlayableNode node, int port, FrameData info, object playerData, int evaluation, float weight)
		{
			if (node == null || node.destroyed)
				return;
			bool isRoot = node.outputs.Count == 0;
			if (!isRoot || node.processedEvaluation != evaluation)
			{
				node.processedEvaluation = evaluation;
				FrameData own = info;
				own.m_Weight = weight;
				own.m_EffectiveWeight = info.m_EffectiveWeight * weight;
				if (node.Behaviour != null)
					node.Behaviour.ProcessFrame(new Playable(node), own, playerData);
			}
			for (int i = 0; i < node.inputs.Count; i++)
			{
				if (port >= 0 && i != port && isRoot)
					continue;
				Process(graph, node.inputs[i], -1, info, playerData, evaluation, node.weights[i]);
			}
		}
	}

	public abstract class PlayableBehaviour : IPlayableBehaviour, ICloneable
	{
		public virtual void OnGraphStart(Playable playable)
		{
		}

		public virtual void OnGraphStop(Playable playable)
		{
		}

		public virtual void OnPlayableCreate(Playable playable)
		{
		}

		public virtual void OnPlayableDestroy(Playable playable)
		{
		}

		public virtual void OnBehaviourPlay(Playable playable, FrameData info)
		{
		}

		public virtual void OnBehaviourPause(Playable playable, FrameData info)
		{
		}

		public virtual void PrepareFrame(Playable playable, FrameData info)
		{
		}

		public virtual void ProcessFrame(Playable playable, FrameData info, object playerData)
		{
		}

		public virtual object Clone()
		{
			return MemberwiseClone();
		}
	}

	public abstract class PlayableAsset : ScriptableObject, IPlayableAsset
	{
		public abstract Playable CreatePlayable(PlayableGraph graph, GameObject owner);

		public virtual double duration
		{
			get { return PlayableBinding.DefaultDuration; }
		}
	}

	public struct PlayableBinding
	{
		public static readonly double DefaultDuration = double.PositiveInfinity;
		public static readonly PlayableBinding[] None = new PlayableBinding[0];

		public string streamName { get; set; }
		public Object sourceObject { get; set; }
		public Type outputTargetType { get; internal set; }
	}
}
