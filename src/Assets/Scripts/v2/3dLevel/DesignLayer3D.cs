/*
 * Holds ten Transform groups of a 3D design layer's hierarchy. Each field is passed by reference
 * to CreateNode with an upper-case label, so that call can assign it.
 */
using System;
using UnityEngine;

public class DesignLayer3D : DesignLayer
{
    public Transform Levels;
    public Transform NPCs;
    public Transform Enemies;
    public Transform Environment;
    public Transform SceneryObjects;
    public Transform Camera;
    public Transform Challenges;
    public Transform Doors;
    public Transform Throwables;
    public Transform Collectables;
    
    /// <summary>
    /// Overrides the base hook; adding a group means adding both a field and a CreateNode call
    /// here.
    /// </summary>
    protected override void CreateNonExistentNodes()
    {
        CreateNode( ref Levels, "LEVEL ENTRANCES");
        CreateNode( ref NPCs,   "NPCs");
        CreateNode( ref Enemies, "ENEMIES");
        CreateNode( ref Environment, "ENVIRONMENT");
        CreateNode( ref SceneryObjects, "SCENERY OBJECTS");
        CreateNode( ref Camera, "CAMERA");
        CreateNode( ref Challenges, "CHALLENGES");
        CreateNode( ref Doors, "DOORS");
        CreateNode( ref Throwables, "THROWABLES");
        CreateNode( ref Collectables, "COLLECTABLES");
    }
    
}
