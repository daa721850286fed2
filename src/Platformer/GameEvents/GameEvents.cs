/*
 * Empty event parameter types signalling save, savegame load and profile load.
 */
using UnityEngine;

public class SavegameWillSaveEvent : EventParams
{
}

public class SavegameLoadedEvent : EventParams
{
}

public class ProfileLoadedEvent : EventParams
{
}
