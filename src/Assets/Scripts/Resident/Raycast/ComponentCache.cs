using System.Collections.Generic;
using UnityEngine;

public class ComponentCache {

  private Dictionary<GameObject, MonoBehaviour> mMonos = new Dictionary<GameObject, MonoBehaviour>();

  public bool CanRecallMonoFromGameObject(GameObject gameObject, out MonoBehaviour mono) {
    if (mMonos.TryGetValue(gameObject, out mono)) {
      return true;
    }
    mono = null;
    return false;
  }

  public MonoBehaviour MemorizeMonoForGameObject(GameObject gameObject, MonoBehaviour mono) {
    mMonos[gameObject] = mono;
    return mono;
  }
}
