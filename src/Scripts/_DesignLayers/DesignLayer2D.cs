/*
 * Defines the 2D layer's grouping transforms and creates any that are missing, nesting some under
 * Collectibles, Background or Dev. Nodes given no parent are placed by CreateNode's default rule.
 */
using UnityEngine;

[RequireComponent(typeof(StateToggled))]
public class DesignLayer2D : DesignLayer
{
    public Transform Collectibles;
    public Transform Whitebox;
    public Transform Quills;
    public Transform TrowzerCoins;
    public Transform LayleeCalls;
    public Transform Throwables;
    public Transform Enemies;
    public Transform Background;
    public Transform Doors;
    public Transform Platforms;
    public Transform Conveyors;
    public Transform Hazards;
    public Transform GrappleCannons;
    public Transform Zipwires;
    public Transform Interactive;
    public Transform Checkpoints;
    public Transform Switches;
    public Transform Camera;
    public Transform Dev;
    public Transform Labels;

    protected override void CreateNonExistentNodes()
    {
        // Order matters. Each parent is created before its children because the parent field is
        // read at call time: Collectibles before Quills, Background before Doors, Dev before
        // Labels. If a parent were still null at that point, the child would fall back to
        // CreateNode's default parent.
        CreateNode(ref Whitebox, "WHITEBOX");
        CreateNode(ref Collectibles, "COLLECTIBLES");
        CreateNode(ref Quills, "QUILLS", Collectibles);
        CreateNode(ref TrowzerCoins, "TROWZER COINS", Collectibles);
        CreateNode(ref LayleeCalls, "LAYLEE CALLS", Collectibles);
        CreateNode(ref Throwables, "THROWABLES");
        CreateNode(ref Enemies, "ENEMIES");
        CreateNode(ref Switches, "SWITCHES");
        CreateNode(ref Background, "BACKGROUND");
        CreateNode(ref Doors, "DOORS", Background);
        CreateNode(ref Platforms, "PLATFORMS", Background);
        CreateNode(ref Conveyors, "CONVEYORS", Background);
        CreateNode(ref GrappleCannons, "GRAPPLE CANNONS", Background);
        CreateNode(ref Zipwires, "ZIPWIRES", Background);
        CreateNode(ref Interactive, "INTERACTIVE", Background);
        CreateNode(ref Hazards, "HAZARDS", Background);
        CreateNode(ref Checkpoints, "CHECKPOINTS");
        CreateNode(ref Camera, "CAMERA");
        CreateNode(ref Dev, "DEV");
        CreateNode(ref Labels, "LABELS", Dev);
    }
}
