/*
 * Declares no members; it uses BaseEndgamePanel's behaviour unchanged.
 */
using LevelManagement.LevelPicker;
using Scoring.LevelScorerControllers;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

namespace UIElements.Runner_Scene.EndgamePanels
{
    public class DiscoverEndgamePanel : BaseEndgamePanel
    {

    }
}
