/*
 * Event types raised through EventDispatcher at each stage of the scene-loading task pipeline.
 * Most carry no data; a few name the scene concerned.
 */
using UnityEngine.SceneManagement;

public class SceneLoaderBeginTasksEvent : EventParams { }
public class SceneLoaderFinishedTasksEvent : EventParams { }
public class SceneLoaderBeginLoadingEvent : EventParams { }
public class SceneLoaderFinishedLoadingEvent : EventParams { }
public class SceneLoaderFinishedLoadingCommonScenesEvent : EventParams { }
public class SceneLoaderBeginUnloadingEvent : EventParams { }
/// <summary>
/// Senders reuse one instance and set Scene before each dispatch, one scene at a time.
/// </summary>
public class SceneLoaderUnloadingSceneEvent : EventParams { public Scene Scene; }
public class SceneLoaderFinishedUnloadingEvent : EventParams { }
public class SceneLoaderBeginSetActiveSceneEvent : EventParams { }
/// <summary>
/// Holds the EScenes value whose scene was just made active.
/// </summary>
public class SceneLoaderFinishedSetActiveSceneEvent : EventParams { public EScenes Scene; }
public class SceneLoaderLoadScreenLoaded : EventParams { }
public class SceneLoaderLoadScreenPreLoadInteractionComplete : EventParams { }
public class SceneLoaderLoadScreenFinished : EventParams { }
public class SceneLoaderUnloadLoadScreen : EventParams { }
public class SceneLoaderLevelSelectedDuringLoad : EventParams { public EScenes Scene; }
