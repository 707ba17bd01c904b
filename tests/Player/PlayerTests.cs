/*
 * Exercises the player's gameplay components on a reset engine host: jumping from input with
 * ground checks and a cooldown, enemy damage shown by the health counter and gated by game mode,
 * power-up spawning and healing, and player info loading and saving through PlayerPrefs.
 * Collisions and triggers are simulated with SendMessage and input with PressKey and Touch.
 * Build.Sounds captures every clip the effects manager plays. Build.Add sets fields without
 * deactivating the object, so the jump test keeps the player inactive until all of its parts are
 * wired.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Enemies.CollisionBehavior;
using Assets.Scripts.PowerUps.Spawning;
using LevelManagement;
using Player.Info;
using Player.Input;
using Player.Lifetime;
using Player.Movement;
using PowerUps.Behavior;
using PowerUps.Triggers;
using TMPro;
using UIElements.PlayerInfo;
using UIElements.Runner_Scene.HealthGUI;
using UnityEngine;
using UnityEngine.Events;
using Xunit;
using static UnityEngine.EngineHost;

namespace Tests.Player
{
    public class PlayerTests
    {
        public PlayerTests() => Reset();

        [Fact]
        public void MainActionJumpsOnlyWhenGroundedAndPastCooldown()
        {
            var sounds = Build.Sounds();
            var clip = new AudioClip("jump");
            var player = new GameObject("player");
            // The player stays inactive until the body, health, movement and input are all added,
            // so none of them wakes with fields unset.
            player.SetActive(false);
            var body = player.AddComponent<Rigidbody2D>();
            var life = player.Add<BaseDamageable>(("health", 1), ("maxHealth", 1));
            var move = player.Add<PlayerMovementController>(("rigidBody", body), ("damageable", life),
                ("jumpableLayerMasks", new[] { "Ground" }), ("jumpSoundEffect", clip));
            player.Add<PlayerMovementInputManager>(("playerMovementController", move));
            player.SetActive(true);
            var ground = new GameObject("ground") { layer = LayerMask.NameToLayer("Ground") }.AddComponent<BoxCollider2D>();
            // Presses Space by default, steps once and returns the change in vertical velocity, so
            // 0 means no jump happened.
            float Jump(System.Action press = null)
            {
                var before = body.velocity.y;
                (press ?? (() => PressKey(KeyCode.Space)))();
                Step();
                return body.velocity.y - before;
            }

            // There is no ground contact yet, so the first press does nothing.
            Step(20);
            Assert.Equal(0, Jump());
            // A trigger on a layer other than Ground does not ground the player.
            player.SendMessage("OnTriggerEnter2D", new GameObject("wall").AddComponent<BoxCollider2D>());
            Assert.Equal(0, Jump());
            player.SendMessage("OnTriggerEnter2D", ground);
            // Touching the ground lets the jump add 2000 to the vertical velocity.
            Assert.Equal(2000, Jump());
            Assert.Equal(0, Jump()); // cooldown
            // After 12 steps the cooldown has passed, and leaving the ground just before this
            // still allows one jump.
            Step(12);
            player.SendMessage("OnTriggerExit2D", ground);
            Platform = RuntimePlatform.Android; // a new touch is the main action on phones
            Assert.Equal(2000, Jump(() => Touch(new Vector2(1, 1)))); // still within the grounded delay
            Platform = RuntimePlatform.WindowsPlayer;
            // Fifteen steps later the grounded delay has run out and Space no longer jumps.
            Step(15);
            Assert.Equal(0, Jump());
            // Only the two successful jumps played the sound.
            Assert.Equal(new[] { clip, clip }, sounds.Select(s => s.clip));

            player.SendMessage("OnTriggerEnter2D", ground);
            // A dead player cannot jump, even when grounded.
            life.Damage(1);
            Assert.Equal(0, Jump());
        }

        [Fact]
        public void EnemyHitCostsOneHealthShownByTheCounter()
        {
            var modes = new GameObject("modes").AddComponent<GameModeManager>();
            modes.enabled = false; // only its mode is used, not its level hook
            modes.SetGameMode(GameMode.Competition);
            var sounds = Build.Sounds();
            var crash = new AudioClip("crash");
            var player = new GameObject("player") { layer = LayerMask.NameToLayer("Player") };
            var hitbox = player.AddComponent<BoxCollider2D>();
            // Starting at 3 of 3 makes the counter build three icons.
            var life = player.Add<PlayerDamageable>(("health", 3), ("maxHealth", 3));
            var damaged = new List<int>();
            var kills = 0;
            var onDamaged = new UnityEvent<int>();
            onDamaged.AddListener(damaged.Add);
            var onKilled = new UnityEvent();
            onKilled.AddListener(() => kills++);
            player.Add<DamageableListener>(("damageable", life), ("onDamaged", onDamaged), ("onKilled", onKilled));
            var icons = new GameObject("icons").transform;
            var effects = new GameObject("effects").transform;
            var icon = new GameObject("icon");
            icon.AddComponent<HealthPointIcon>();
            // Icons are copied from the prefab under icons, and each lost point adds a lost-health
            // object under effects.
            new GameObject("hud").Add<HealthCounter>(("damageable", life), ("parent", icons), ("iconPrefab", icon),
                ("lostHealthObjectStartPoint", effects), ("lostHealthObject", new GameObject("lost")));
            var enemy = new GameObject("enemy");
            enemy.Add<DamagePlayerCollisionBehavior>(("destroyOnCollision", enemy), ("crashSoundEffect", crash));
            // Reads which icons are active, in child order.
            bool[] Shown() => icons.Cast<Transform>().Select(t => t.gameObject.activeSelf).ToArray();
            Step();
            Assert.Equal(new[] { true, true, true }, Shown());

            // A collider that is not on the Player layer deals no damage.
            enemy.SendMessage("OnTriggerEnter2D", new GameObject("rock").AddComponent<BoxCollider2D>());
            Assert.Equal(3, life.Health);
            // Hitting the player's hitbox costs one health, plays the crash clip, destroys the
            // enemy through destroyOnCollision, and hides the last icon.
            enemy.SendMessage("OnTriggerEnter2D", hitbox);
            Step();
            Assert.Equal(2, life.Health);
            Assert.Equal(crash, sounds.Single().clip);
            Assert.True(enemy == null);
            Assert.Equal(new[] { true, true, false }, Shown());
            Assert.Equal(1, effects.childCount);

            // In Discovery mode, damage is ignored.
            modes.SetGameMode(GameMode.Discovery);
            life.Damage(1);
            Assert.Equal(2, life.Health);

            // Damage beyond health takes what is left and kills once.
            modes.SetGameMode(GameMode.Competition);
            // Damage of 5 against the 2 health left records 2, so damaged holds 1 then 2, and the
            // kill event fires once.
            life.Damage(5);
            Assert.Equal(0, life.Health);
            Assert.Equal(new[] { 1, 2 }, damaged);
            Assert.Equal(1, kills);
            Assert.Equal(new[] { false, false, false }, Shown());
            Assert.Equal(2, effects.childCount);
        }

        [Fact]
        public void PowerUpsSpawnAndHealTheirReceiverOnce()
        {
            var levels = new GameObject("levels").AddComponent<LevelManager>();
            var spawnPoint = new GameObject("spawn").transform;
            spawnPoint.position = new Vector3(5, 1, 0);
            var spawned = new GameObject("powerups").transform;
            new GameObject("spawner").Add<SimpleSpawner>(("spawnPoint", spawnPoint), ("parent", spawned),
                ("powerUpPrefabs", new List<GameObject> { new GameObject("heart") }), ("spawnRate", 2), ("spawnDelay", 1f));
            Step();
            // SetNextLevel is called twice, 70 steps apart; nothing has spawned 55 steps after the
            // second call, and a heart is at the spawn point 10 steps later.
            levels.SetNextLevel(null);
            Step(70);
            levels.SetNextLevel(null);
            Step(55);
            Assert.Equal(0, spawned.childCount);
            Step(10);
            Assert.True(spawned.GetChild(0).position == new Vector3(5, 1, 0));

            var heal = ScriptableObject.CreateInstance<HealPowerUpEvent>();
            // The heal effect restores 5 points.
            SetField(heal, "healPoints", 5);
            var player = new GameObject("player") { layer = LayerMask.NameToLayer("Player") };
            var hitbox = player.AddComponent<BoxCollider2D>();
            var life = player.Add<BaseDamageable>(("health", 1), ("maxHealth", 3));
            var receiver = player.AddComponent<BasePowerUpReceiver>();
            var pickup = new GameObject("pickup");
            pickup.Add<PowerUp>(("powerUpEffect", heal));
            pickup.SendMessage("OnTriggerEnter2D", hitbox);
            Step();
            // Healing 5 from 1 stops at maxHealth 3, and the pickup destroys itself.
            Assert.Equal(3, life.Health);
            Assert.True(pickup == null);

            // Dropping the health to 1 makes the second heal visible.
            life.Damage(2);
            var box = new GameObject("box");
            box.Add<EffectPowerUp>(("powerUpEffect", heal), ("receiver", receiver));
            var trigger = new GameObject("trigger");
            trigger.Add<PlayerTouchedPowerUpTrigger>(("powerUp", box.Add<PowerUpObjectContainer>(("destroyOnTrigger", true))));
            Step();
            // A collision with a collider that is not on the Player layer does not trigger the
            // power-up.
            trigger.SendMessage("OnCollisionEnter2D", new Collision2D(new GameObject("rock").AddComponent<BoxCollider2D>()));
            Assert.Equal(1, life.Health);
            trigger.SendMessage("OnCollisionEnter2D", new Collision2D(hitbox));
            Step();
            Assert.Equal(3, life.Health);
            // destroyOnTrigger removes the box once it has been used.
            Assert.True(box == null);

            // At zero health the player is dead, and a late heal does not revive it.
            life.Damage(3);
            new GameObject("late").Add<PowerUp>(("powerUpEffect", heal)).SendMessage("OnTriggerEnter2D", hitbox);
            Assert.True(life.IsDead);
        }

        [Fact]
        public void PlayerInfoLoadsSavesAndAsksWhenIncomplete()
        {
            typeof(PlayerInfoManager).GetProperty("Instance").SetValue(null, null); // a static the world reset keeps
            // Only a name is saved, so the loaded player has no company and the panel opens.
            PlayerPrefs.SetString("player_name", "Ana");
            var manager = new GameObject("info").AddComponent<PlayerInfoManager>();
            var updates = 0;
            manager.OnInfoUpdated += (_, _) => updates++;
            var window = new GameObject("window");
            window.SetActive(false);
            var ui = new GameObject("ui");
            var nameField = new GameObject("name").AddComponent<TMP_InputField>();
            var companyField = new GameObject("company").AddComponent<TMP_InputField>();
            var panel = ui.Add<PlayerInfoPanel>(("panel", window), ("playerNameInputField", nameField),
                ("companyNameInputField", companyField));
            ui.Add<PlayerInfoPanelController>(("playerInfoPanel", panel));
            Step();
            // Loading raises OnInfoUpdated once.
            Assert.Equal(1, updates);
            Assert.Equal("", manager.CurrentPlayer.Company);
            Assert.True(window.activeSelf);
            Assert.Equal("Ana", nameField.text);

            // Setting the same name or applying an unchanged clone raises no update.
            manager.SetName("Ana");
            manager.UpdatePlayerContext(manager.CurrentPlayer.Clone());
            Assert.Equal(1, updates);
            // A new company raises one update and is saved under the company key.
            manager.SetCompany("ACME");
            Assert.Equal(2, updates);
            Assert.Equal("ACME", PlayerPrefs.GetString("company"));

            // SaveInfo trims both fields, saves them, and updates the current player.
            nameField.text = "  Bob ";
            companyField.text = " Co ";
            panel.SaveInfo();
            Assert.Equal("Bob", PlayerPrefs.GetString("player_name"));
            Assert.Equal("Co", PlayerPrefs.GetString("company"));
            Assert.Equal("Bob", manager.CurrentPlayer.Name);

            // With a complete player, a new controller leaves the window closed.
            window.SetActive(false);
            new GameObject("map").Add<PlayerInfoPanelController>(("playerInfoPanel", panel));
            Step();
            Assert.False(window.activeSelf);
        }
    }
}
