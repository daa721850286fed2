/*
 * On start and on every enable, sets one base render queue on every material of the assigned
 * manager; a later blend-mode switch in the manager replaces it.
 */
using UnityEngine;

public class OverrideRenderQueue : MonoBehaviour {
    public MaterialManager materialManager;
    public int renderQueue = 3010;

    private void Start() {
        SetRenderQueue();
    }

    private void OnEnable() {
        SetRenderQueue();
    }

    private void SetRenderQueue() {
        if (materialManager != null)
            for (var i = 0; i < materialManager.materialCount; i++) {
                materialManager.SetRenderQueue(i, renderQueue);
            }
    }
}
