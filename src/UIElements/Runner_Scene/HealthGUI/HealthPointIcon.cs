/*
 * Declares no members; it only defines a MonoBehaviour type.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UIElements.Runner_Scene.HealthGUI
{
    public class HealthPointIcon : MonoBehaviour
    {
    }
}
