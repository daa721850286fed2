/*
 * Builds a slash-separated hierarchy path by recursing up the parents. The topmost name gets the
 * scene name of this component's own object in front when that scene is valid. Update does
 * nothing.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

[Obsolete]
public class ReactionAnchor : MonoBehaviour
{
    public string GetPath(Transform t)
    {
        if (t.parent != null)
        {
            return GetPath(t.parent) + "/" + t.gameObject.name;
        }

        Scene currentScene = transform.gameObject.scene;
        if (currentScene.IsValid())
        {
            return transform.gameObject.scene.name + "/" + t.gameObject.name;
        }

        return t.gameObject.name;
    }

    public void Update()
    {
    }
}
