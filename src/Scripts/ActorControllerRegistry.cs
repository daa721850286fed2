/*
 * Holds one static GUID-to-ActorController map shared by every registry instance, also in edit
 * mode. Each instance registers its listed controllers on Awake and counts itself, and when the
 * last instance is destroyed the map is cleared and dropped.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class ActorControllerRegistry : MonoBehaviour
{
    private static Dictionary<string, ActorController> sGuidToObjectMap;
    private static int sGuidToObjectMapRefCount;

    public ActorController[] actorControllerList;

    public void RegisterAllControllers()
    {
        if (sGuidToObjectMap == null)
        {
            sGuidToObjectMap = new Dictionary<string, ActorController>();
        }

        if (actorControllerList != null)
        {
            for (int i = 0; i < actorControllerList.Length; ++i)
            {
                if (actorControllerList[i] != null)
                {
                    actorControllerList[i].Register();
                }
            }
        }
    }

	void Awake()
    {
        RegisterAllControllers();
        sGuidToObjectMapRefCount++;
	}

    /// <summary>
    /// Accepts a new GUID, replaces an entry whose object Unity reports as destroyed, and accepts
    /// re-adding the same controller; false means a different live controller already holds the
    /// GUID. The map must first be created by RegisterAllControllers.
    /// </summary>
    public static bool Add(ActorController actorController)
    {
        string guid = actorController.GetGuid();
        ActorController existing = null;

        if (!sGuidToObjectMap.TryGetValue(guid, out existing))
        {
            sGuidToObjectMap.Add(guid, actorController);
            return true;
        }
        else if (existing == null)
        {
            //Duplicate with Destroyed Object
            sGuidToObjectMap[guid] = actorController;
            return true;
        }
        else if (existing == actorController)
        {
            //Registering Already Registered Object
            return true;
        }

        return false;
    }

    /// <summary>
    /// Removal goes by GUID, so it drops whatever controller is stored under it.
    /// </summary>
    public static void Remove(ActorController actorController)
    {
        if (sGuidToObjectMap == null)
            return;

        string guid = actorController.GetGuid();

        sGuidToObjectMap.Remove(guid);
    }

	public static List<ActorController> Get(string actorName)
    {
        List<ActorController> controllers = new List<ActorController>();

        foreach (ActorController controller in sGuidToObjectMap.Values)
        {
            // Only the controller side is uppercased, so callers must pass actorName already in
            // upper case.
            if (controller.actor.ToUpperInvariant() == actorName)
                controllers.Add(controller);
        }

		return controllers;
    }

    public static ActorController Resolve(string guid)
    {
        ActorController actorController = null;

        if (sGuidToObjectMap.TryGetValue(guid, out actorController))
        {
            return actorController;
        }

        return null;
    }

    void OnDestroy()
    {
        sGuidToObjectMapRefCount--;
        if (sGuidToObjectMapRefCount == 0 && sGuidToObjectMap != null)
        {
            sGuidToObjectMap.Clear();
            sGuidToObjectMap = null;
        }
	}
}
