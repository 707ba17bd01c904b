/*
 * Declares no members; all of its behaviour comes from MonoBaseHandlerBool.
 */
using Abstraction.ChainOfResponsability;
using UnityEngine;

namespace UIElements.Menu_Scene.Panels.LevelNamePanels.EventReactiveLevelNamePanel
{
    public class LevelNamePanelReactive : MonoBaseHandlerBool
    {
    }
}
