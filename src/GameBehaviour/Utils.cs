/*
 * Quits the application; Unity ignores the call in the Editor.
 */
using UnityEngine;

namespace GameBehaviour
{
    public static class Utils
    {
        public static void CloseGame()
        {
            Application.Quit();
        }
    }
}
