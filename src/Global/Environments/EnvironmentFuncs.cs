using UnityEngine;

namespace Global.Environments
{
    public static class EnvironmentFuncs
    {
        /// <summary>
        /// Phones are touched; every other platform has a pointer.
        /// </summary>
        public static BehaviorEnvironment GetCurrentEnvironment()
        {
            var platform = Application.platform;
            if (platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer)
            {
                return BehaviorEnvironment.Touchable;
            }

            return BehaviorEnvironment.Pointable;
        }
    }
}
