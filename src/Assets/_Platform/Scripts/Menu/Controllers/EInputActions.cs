public enum EInputActions
{
    HUDMapMoveX = RewiredConsts.Action.MenuMovementHorizontal,
    HUDMapMoveY = RewiredConsts.Action.MenuMovementVertical,
    HUDMapZoom = RewiredConsts.Action.MapZoom,
    HUDMapLocationLeft = RewiredConsts.Action.MapIconToggleLeft,
    HUDMapLocationRight = RewiredConsts.Action.MapIconToggleRight
}
