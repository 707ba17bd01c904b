/*
 * An empty MonoBehaviour: it declares no fields or methods, so attaching it adds no behaviour.
 */
using UnityEngine;
using UnityEngine.Events;

namespace AssetBundleControl.LocalDownloads
{
    public class LoadSceneController : MonoBehaviour
    {
    }
}
