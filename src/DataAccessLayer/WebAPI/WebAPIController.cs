/*
 * From Start, a coroutine polls apiUrl + "status" forever, waiting checkInterval seconds of real
 * time between requests, so polling goes on while time is paused. Each result sets
 * ConnectionStatus. The first success raises OnDBOperatorInitialized with the operator that
 * GetDBOperator builds lazily and then shares with every caller. A second instance is disabled in
 * Awake, so it gets no Start and never polls.
 */
using System;
using System.Collections;
using DataAccessLayer.Operators;
using UnityEngine;
using UnityEngine.Networking;

namespace DataAccessLayer.WebAPI
{
    /// <summary>
    /// Persistent singleton that gives the web API's DB operator and checks, every few seconds,
    /// that the API answers.
    /// </summary>
    public class WebAPIController : MonoBehaviour
    {
        [Header("Web API")]
        [SerializeField] private string apiUrl = "http://127.0.0.1:5000/api/";
        [SerializeField] [Range(1, 60)] private float checkInterval = 5f;

        public static WebAPIController Instance { get; private set; }

        private IUnityDBOperator dbOperator;
        private bool operatorInitialized;

        private bool connectionStatus;
        public bool ConnectionStatus
        {
            get => connectionStatus;
            private set
            {
                // Equal values return early, so listeners hear only flips, and the initial false
                // is never announced.
                if (connectionStatus == value) return;
                connectionStatus = value;
                Debug.Log($"{name} - Web API connection: {value}");
                ConnectionStatusChanged?.Invoke(this, value);
            }
        }

        public event EventHandler<bool> ConnectionStatusChanged;
        public event EventHandler<IUnityDBOperator> OnDBOperatorInitialized;

        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
                // Keeps this object, and with it the polling coroutine, alive across scene loads.
                DontDestroyOnLoad(this);
            }
            else
            {
                enabled = false;
            }
        }

        private void Start()
        {
            StartCoroutine(CheckConnection());
        }

        /// <summary>
        /// Made on first use, so it works before this object's Start.
        /// </summary>
        public IUnityDBOperator GetDBOperator()
        {
            return dbOperator ??= new WebAPIDBOperator(apiUrl);
        }

        /// <summary>
        /// The operator counts as initialized at the first answer of the API.
        /// </summary>
        private IEnumerator CheckConnection()
        {
            while (true)
            {
                using UnityWebRequest request = UnityWebRequest.Get(apiUrl + "status");
                yield return request.SendWebRequest();
                ConnectionStatus = request.result == UnityWebRequest.Result.Success;

                // operatorInitialized limits the event to one raise, even when the connection
                // drops and later comes back.
                if (ConnectionStatus && !operatorInitialized)
                {
                    operatorInitialized = true;
                    OnDBOperatorInitialized?.Invoke(this, GetDBOperator());
                }

                yield return new WaitForSecondsRealtime(checkInterval);
            }
        }
    }
}
