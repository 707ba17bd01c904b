/*
 * Keeps the player's name and company in a persistent singleton and loads them from PlayerPrefs on
 * Start. Each change is saved before the in-memory copy is updated. CurrentPlayer is replaced with
 * a new or cloned value on every change, and OnInfoUpdated fires only when the new value does not
 * Equals the old one. In the editor it can wipe saved info on startup.
 */
using System;
using Persistence;
using Unity.VisualScripting;
using UnityEngine;

namespace Player.Info
{
    public class PlayerInfoManager : MonoBehaviour, IPlayerInfoManager
    {
        private const string PLAYER_KEY = "player_name";
        private const string COMPANY_KEY = "company";

        public static IPlayerInfoManager Instance { get; private set; }

        [SerializeField] private bool removeInfoOnInit;
        
        /// <summary>
        /// Each field has its own PlayerPrefs key, so name and company persist independently.
        /// </summary>
        private IDataSaver<string> PlayerNameDataSaver { get; } = new PlayerPrefDataSaver<string>(PLAYER_KEY);
        private IDataSaver<string> CompanyNameDataSaver { get; } = new PlayerPrefDataSaver<string>(COMPANY_KEY);
        
        private PlayerInfo currentPlayer = new PlayerInfo();
        public PlayerInfo CurrentPlayer
        {
            get => currentPlayer;
            private set
            {
                // Whether an equal-content value suppresses the event depends on PlayerInfo's
                // Equals.
                if (currentPlayer.Equals(value))
                {
                    return;
                }

                currentPlayer = value;
                OnInfoUpdated?.Invoke(this, default(EmptyEventArgs));
            }
        }
        

        public event EventHandler<EmptyEventArgs> OnInfoUpdated;

        private void Awake()
        {
            // A duplicate only logs and returns. It stays enabled and is not kept across scenes,
            // so its Start still loads info into its own CurrentPlayer.
            if (Instance != null)
            {
                Debug.LogWarning("Ya hay una instancia de PlayerInfoManager. Deshabilitando componente. Objeto " +
                                 name);
                return;
            }

            Instance = this;

            DontDestroyOnLoad(gameObject);

            // Outside the editor the wipe flag is forced off, so builds never delete saved info
            // here.
            if (!Application.isEditor)
            {
                removeInfoOnInit = false;
            }

            if (removeInfoOnInit)
            {
                // Runs in Awake, so the Initialize call in Start then loads empty values for both
                // fields.
                RemoveInfo();
            }
        }

        private void Start()
        {
            Initialize();
        }

        public void Initialize()
        {
            PlayerInfo playerInfo = new PlayerInfo
            {
                Name = PlayerNameDataSaver.Load(out var playerName) ? playerName : string.Empty,
                Company = CompanyNameDataSaver.Load(out var company) ? company : string.Empty
            };

            CurrentPlayer = playerInfo;
        }

        public void UpdatePlayerContext(PlayerInfo newPlayer)
        {
            // Both values are saved even when unchanged; the event fires only if the info differs.
            PlayerNameDataSaver.Save(newPlayer.Name);
            CompanyNameDataSaver.Save(newPlayer.Company);

            CurrentPlayer = newPlayer;
        }

        public void SetName(string name)
        {
            // An unchanged name skips both the save and the event.
            if (CurrentPlayer.Name == name)
            {
                return;
            }

            PlayerNameDataSaver.Save(name);

            // Cloning before mutating leaves the old CurrentPlayer intact for the Equals
            // comparison in the setter.
            var newPlayer = CurrentPlayer.Clone();
            newPlayer.Name = name;
            CurrentPlayer = newPlayer;
        }

        public void SetCompany(string company)
        {
            if (CurrentPlayer.Company == company)
            {
                return;
            }

            CompanyNameDataSaver.Save(company);

            var newPlayer = CurrentPlayer.Clone();
            newPlayer.Company = company;
            CurrentPlayer = newPlayer;
        }

        private void RemoveInfo()
        {
            PlayerNameDataSaver.Delete();
            CompanyNameDataSaver.Delete();

            // Resets to blank info, raising OnInfoUpdated if the previous info differed.
            CurrentPlayer = new PlayerInfo();
        }
    }
}
