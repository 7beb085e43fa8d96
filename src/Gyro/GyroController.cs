/*
 * Assembles and runs one gyro in a match. Setup places it at a spawn point, adds a touch, pad or
 * AI control component based on the player's brain setting, spawns its low-poly gyro and monster
 * models from the database entry and loads movement stats. GyroMovement's drag start and end
 * events, subscribed in Awake, switch the monster between attack and idle animation and effects.
 * Active pickups sit in a list where a second pickup of a type already active only renews the
 * first one's timer. Die disables control, ends all pickups, plays a sound and hides the object
 * one second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Gyro
{
    [RequireComponent(typeof(GyroMovement))]
    public class GyroController : MonoBehaviour
    {
        public Transform monsterAnchor;
        public Transform particleRoot;
        public GameState.PlayerState playerState;

        public AudioClip dieSound;

        /// <summary>
        /// Set false only by Die and never restored here; AIController reads it through IsAlive to
        /// drop dead targets.
        /// </summary>
        bool m_Alive = true;
        /// <summary>
        /// While false, SetControlEnabled ignores both enable and disable requests.
        /// </summary>
        bool m_Playing = true;

        GyroMovement m_Movement;
        MonoBehaviour m_ControlScript;
        AnimationController m_AnimationController;
        MonsterAttack m_MonsterAttack;

        Fancy.RotateLocalEulerAngles m_GyroRotate;

        List<Pickup> m_ActivePickups = new List<Pickup>();

        /// <summary>
        /// Guards the one-time part of Setup, so a repeated Setup only relinks the state, clears
        /// pickups and moves the gyro; a Setup that returned early on a missing entry leaves it
        /// false, so the next call runs the whole block again, control script included.
        /// </summary>
        bool m_Inited;

        AudioSource m_PowerUpSource;
        public GyroMovement movement
        {
            get
            {
                return m_Movement;
            }
        }

        public AudioSource powerUpSource
        {
            get
            {
                return m_PowerUpSource;
            }
        }

        /// <summary>
        /// Falls back to the gyro's own transform when there is no GyroMovement.
        /// </summary>
        public Transform foot
        {
            get
            {
                if (m_Movement)
                {
                    return m_Movement.Foot;
                }
                return transform;
            }
        }

        public void Setup(GameState.PlayerState playerState, Transform spawnPoint, GyroDatabase database, GyroRuntimeList gyroRuntimeList)
        {
            this.playerState = playerState;
            // The player state gets its link to this gyro before any loading, so the link exists
            // even if a later step logs an error and returns.
            playerState.gyro = this;

            m_ActivePickups.Clear();

            transform.position = spawnPoint.position;
            transform.rotation = spawnPoint.rotation;

            // AudioSource
            if (m_PowerUpSource == null)
            {
                // Created once and kept across repeated Setups; it is exposed through
                // powerUpSource and also plays the death sound in Die.
                m_PowerUpSource = gameObject.AddComponent<AudioSource>();
                m_PowerUpSource.volume = 1;
                m_PowerUpSource.playOnAwake = false;
            }

            if (!m_Inited)
            {
                GameSettings.PlayerInfo info = playerState.playerInfo;

                // Name
                gameObject.name = info.name;

                // Control
                switch (info.brain)
                {
                    case GameSettings.GyroBrain.Player:
                        // The saved control type picks pad or touch control; a brain value outside
                        // the three cases leaves m_ControlScript null, which SetControlEnabled
                        // checks for.
                        if (IsControlTypePad())
                        {
                            m_ControlScript = gameObject.AddComponent<PlayerPadController>();
                        }
                        else
                        {
                            m_ControlScript = gameObject.AddComponent<PlayerController>();
                        }
                        break;
                    case GameSettings.GyroBrain.StrongAI:
                        InitAIScript(gyroRuntimeList, true);
                        break;
                    case GameSettings.GyroBrain.WeakAI:
                        InitAIScript(gyroRuntimeList, false);
                        break;
                }

                // Load gyro info
                GyroInfo gyroInfo = database.GetEntry(info.gyroId);
                if (gyroInfo != null)
                {
                    // Create low-poly resources at the same time
                    LoadResources(gyroInfo);
                }
                else
                {
                    Debug.LogError("GyroInfo not found! " + info.gyroId);
                    // A missing entry returns before stats load and before m_Inited is set.
                    return;
                }

                // Assign stats with the loaded gyro info
                GyroStats gyroStats = gyroInfo.gyroStats;
                if (gyroStats != null)
                {
                    m_Movement.LoadStats(gyroStats);
                }
                else
                {
                    Debug.LogError("GyroStats not found! " + gyroInfo.name);
                    return;
                }

                m_Inited = true;
            }
        }

        public void SetPlaying(bool playing)
        {
            m_Playing = playing;
        }

        /// <summary>
        /// Disabling stops an ongoing drag first so the drag-ended event returns the monster to
        /// idle, then freezes the direction rotator and the control component; enabling restores
        /// both but starts no drag.
        /// </summary>
        public void SetControlEnabled(bool enabled)
        {
            if (!m_Playing)
            {
                return;
            }

            // movement
            if (m_Movement)
            {
                if (!enabled && m_Movement.isDragging)
                {
                    m_Movement.StopDragging();
                }
                m_Movement.SetRotationEnabled(enabled);
            }

            // control script
            if (m_ControlScript)
            {
                m_ControlScript.enabled = enabled;
            }
        }

        /// <summary>
        /// Still switches the monster to its still pose, disables movement and the spinning model
        /// and stops attack effects; leaving still returns to idle but does not restart effects.
        /// </summary>
        public void SetStill(bool isStill)
        {
            if (m_AnimationController)
            {
                m_AnimationController.EnterState(isStill ? AnimationController.State.Still : AnimationController.State.Idle);
            }
            if (m_Movement)
            {
                m_Movement.enabled = !isStill;
            }
            if (m_GyroRotate)
            {
                m_GyroRotate.enabled = !isStill;
            }
            if (isStill && m_MonsterAttack)
            {
                m_MonsterAttack.StopAttacking();
            }
        }

        public bool IsAlive()
        {
            return m_Alive;
        }

        public void Die()
        {
            m_Alive = false;

            SetControlEnabled(false);
            CleanPickups();

            if (m_PowerUpSource)
            {
                m_PowerUpSource.clip = dieSound;
                m_PowerUpSource.Play();
            }

            // The object is deactivated one second after death by the Disappear coroutine.
            StartCoroutine(Disappear());
        }

        /// <summary>
        /// Types are compared by exact runtime type, so different Pickup subclasses can be active
        /// together, while a duplicate of an active type only resets that one's time and is
        /// deactivated.
        /// </summary>
        public void UsePickup(Pickup pickup)
        {
            // Is the same type?
            foreach (Pickup p in m_ActivePickups)
            {
                if (p.GetType() == pickup.GetType())
                {
                    // reset time, and destroy the new pickup
                    p.ResetTime();
                    pickup.Deactivate();
                    return;
                }
            }

            // add to active pickups
            pickup.transform.SetParent(transform, false);
            pickup.gameObject.SetActive(false);
            m_ActivePickups.Add(pickup);
            pickup.Started(this, OnPickupEnded);
        }

        public void OnPickupEnded(Pickup pickup)
        {
            m_ActivePickups.Remove(pickup);
        }

        /// <summary>
        /// Walking from the end keeps the indices valid if Ended removes the item through
        /// OnPickupEnded during the loop.
        /// </summary>
        void CleanPickups()
        {
            for (int i = m_ActivePickups.Count - 1; i >= 0; --i)
            {
                m_ActivePickups[i].Ended();
            }
        }

        bool IsControlTypePad()
        {
            return UserData.Instance.GetControlType() == UserData.kControlTypePad;
        }

        /// <summary>
        /// The gyro model goes under this transform and the monster under monsterAnchor; the
        /// rotator, animation and attack components come from those instances and stay null if a
        /// prefab lacks them, which every user here checks.
        /// </summary>
        void LoadResources(GyroInfo info)
        {
            // gyro low
            GameObject gyro = Instantiate<GameObject>(info.gyroLowPrefab, transform);
            m_GyroRotate = gyro.GetComponent<Fancy.RotateLocalEulerAngles>();

            // monster low
            GameObject monster = Instantiate<GameObject>(info.monsterLowPrefab, monsterAnchor);
            m_AnimationController = monster.GetComponent<AnimationController>();
            m_MonsterAttack = monster.GetComponent<MonsterAttack>();
        }

        void InitStats(GyroStats gyroStats)
        {
        }

        /// <summary>
        /// StrongAI passes true and WeakAI false, selecting AIController's crazyMan aiming branch.
        /// </summary>
        void InitAIScript(GyroRuntimeList list, bool crazy)
        {
            // crazy
            AIController ai = gameObject.AddComponent<AIController>();
            ai.SetupGyroRuntimeList(list);
            ai.crazyMan = crazy;
            m_ControlScript = ai;
        }

        IEnumerator Disappear()
        {
            yield return new WaitForSeconds(1);

            gameObject.SetActive(false);
        }

        void OnDragStarted()
        {
            if (m_AnimationController)
            {
                m_AnimationController.EnterState(AnimationController.State.Attack);
            }
            if (m_MonsterAttack)
            {
                // With startOnEvent the monster only arms a wait here and its effects appear when
                // an animation event calls StartAttackEvent; otherwise effects switch on at once.
                if (m_MonsterAttack.startOnEvent)
                {
                    m_MonsterAttack.WaitForStartEvent();
                }
                else
                {
                    m_MonsterAttack.StartAttacking();
                }
            }
        }

        void OnDragEnded()
        {
            if (m_AnimationController)
            {
                m_AnimationController.EnterState(AnimationController.State.Idle);
            }
            if (m_MonsterAttack)
            {
                m_MonsterAttack.StopAttacking();
            }
        }

        void Awake()
        {
            // Subscribing here and unsubscribing in OnDestroy ties the drag handlers to this
            // component's lifetime.
            m_Movement = GetComponent<GyroMovement>();
            if (m_Movement)
            {
                m_Movement.onDragStartedEvent += OnDragStarted;
                m_Movement.onDragEndedEvent += OnDragEnded;
            }
        }

        void OnDestroy()
        {
            if (m_Movement)
            {
                m_Movement.onDragStartedEvent -= OnDragStarted;
                m_Movement.onDragEndedEvent -= OnDragEnded;
            }
        }
    }
}
