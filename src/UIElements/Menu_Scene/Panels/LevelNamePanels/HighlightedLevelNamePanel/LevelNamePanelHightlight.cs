/*
 * Declares no members; all of its behaviour comes from MonoBaseHandlerFloat.
 */
using Abstraction.ChainOfResponsability;
using UnityEngine;

namespace UIElements.Menu_Scene.Panels.LevelNamePanels.HighlightedLevelNamePanel
{
    public class LevelNamePanelHightlight : MonoBaseHandlerFloat
    {
    }
}
