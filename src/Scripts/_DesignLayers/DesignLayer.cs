/*
 * Edit-mode base for organising scene content under named transforms. Subclasses list their nodes
 * in CreateNonExistentNodes and call CreateNode for each one.
 */
using UnityEngine;

[ExecuteInEditMode]
public abstract class DesignLayer : MonoBehaviour
{
    public Transform Content;

    protected abstract void CreateNonExistentNodes();
    
    protected void CreateNode(ref Transform node, string name, Transform parent = null)
    {
        // An existing node is only renamed, never reparented. A node created as "[QUILLS]" is
        // renamed to "QUILLS" on the next call.
        if (node)
        {
            if(node.name != name)
            {
                node.name = name;
            }

            return;
        }

        GameObject newNode = new GameObject("[" + name + "]");
        node = newNode.transform;

        if (!parent)
        {
            if (node != Content)
            {
                parent = Content;
            }
            else
            {
                parent = transform;
            }
        }

        node.parent = parent;
    }
}
