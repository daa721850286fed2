/*
 * MonoBehaviour that holds a NodeCanvas Graph reference in a public field and has no behaviour of
 * its own.
 */
using UnityEngine;
using NodeCanvas.Framework;
public class FSMProxy : MonoBehaviour {
    public Graph proxyFSM;
}
