/*
 * First-person player agent covering crouching, hiding, an inventory, the wish list of items still
 * to collect, camera placement and field-of-view tweens, and the paralysis that follows being
 * caught. TakeItem is the pickup path. It checks required items and blocking objects, takes the
 * pickup, then either stores it in the inventory or, for items that are not inventory items, pays
 * money and strikes it from the wish list. Each update crouches inside crouching zones and stands
 * again outside them once nothing is overhead. Hiding places set the hidden flag and, when
 * enterable, InObject. Catch forces the player out and turns them toward the attacker.
 */
using Game.Settings;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace Game.Gameplay
{
    public class Player : Agent
    {
        //-----------------------------------------------------------------
        #region Serialized Fields
        //-----------------------------------------------------------------

        [SerializeField]
        private Transform m_TargetPositionLow;
        [SerializeField]
        private Transform m_ItemHolder;
        [SerializeField]
        private Sounds m_HurtSounds;
        [SerializeField]
        private Sounds m_MeleeSounds;
        [SerializeField]
        private GameplayEffect m_ParalyseEffectPrefab;

        #endregion

        //-----------------------------------------------------------------
        #region Fields
        //-----------------------------------------------------------------

        private List<Wish> m_WishList = new List<Wish>(32);
        /// <summary>
        /// Entries may repeat. GetInventoryItemCount counts every entry with an ID, and
        /// RemoveFromInventory takes out only the first match per call.
        /// </summary>
        private List<InventoryItemSettings> m_Inventory = new List<InventoryItemSettings>(16);
        /// <summary>
        /// Set by Catch and cleared when the turn finishes or on respawn, which stops the turn
        /// early.
        /// </summary>
        private Coroutine m_LookAtCoroutine;
        private bool m_IsCrouching;
        private bool m_IsHidden;
        private bool m_IsGhostMode;
        private float m_NextCrouchTestTime;
        /// <summary>
        /// Recorded once, when the main camera is first assigned. ReturnCamera and TeleportTo tween
        /// back to it.
        /// </summary>
        private float m_DefaultFOV;
        private IHidingPlace m_CurrentHidingPlace;
        /// <summary>
        /// Holds the running FOV tween so SetCameraFOV can stop it before starting another, keeping
        /// at most one running.
        /// </summary>
        private Coroutine m_FOVCoroutine;
        private GameplayEffect m_ParalyseEffect;
        public Transform ItemHolder => m_ItemHolder;
        
        public IPlayerItem HoldingItem {
            get;
            set;
        }
        public Collider Collider {
            get;
            private set;
        }
        public Camera Camera {
            get;
            private set;
        }
        public Transform CameraHolder {
            get;
            private set;
        }
        public CharacterController CharacterController {
            get;
            private set;
        }
        public ComponentPlayerController PlayerController {
            get;
            private set;
        }
        public override bool IsHidden { get => m_IsHidden; }
        public override bool IsCrouching { get => m_IsCrouching; }
        public override bool IsMoving { get => GetIsMoving(); }
        /// <summary>
        /// Set by Catch and cleared on spawn and respawn, together with the paralyse effect.
        /// </summary>
        public bool IsParalyzed {
            get;
            private set;
        }
        /// <summary>
        /// Refreshed every update by UpdateCrouchingState except while hidden, when the last value
        /// stays.
        /// </summary>
        public bool CanStand {
            get;
            private set;
        }
        public List<InventoryItemSettings> Inventory => m_Inventory;

        public List<Wish> RemainingWishes => m_WishList;

        /// <summary>
        /// Rises by one for each successful pickup that was not an inventory item.
        /// </summary>
        public int WishesFulfilled {
            get;
            private set;
        }
        /// <summary>
        /// Set from outside. While it is true, each update crouches the player if they are
        /// standing.
        /// </summary>
        public bool IsInCrouchingZone {
            get;
            set;
        }
        public bool IsGhostMode { get => m_IsGhostMode; set => SetGhostMode(value); }
        public IEnterableObject InObject {
            get;
            private set;
        }
        public bool IsScanAvailable {
            get;
            private set;
        }
        /// <summary>
        /// Toggles by scaling instead of setting. Crouching halves the controller height and the
        /// camera holder height, and standing doubles them, so a height of 1.8 goes to 0.9 and
        /// back. Calls must therefore alternate. The background shaft audio is on exactly while
        /// crouched.
        /// </summary>
        public void Crouch()
        {

            m_IsCrouching = !m_IsCrouching;
            CharacterController.height *= !m_IsCrouching ? 2 : 0.5f;
            Vector3 camPos = CameraHolder.localPosition;
            camPos.y *= !m_IsCrouching ? 2 : 0.5f;
            CameraHolder.localPosition = camPos;
            

                if (m_IsCrouching)
                {
                    GameplayDirector.AudioManager.EnableBackgroundShaft(true);
                }
                else
                {
                    GameplayDirector.AudioManager.EnableBackgroundShaft(false);
                }
        }
        /// <summary>
        /// All checks run before anything changes: every required item must be in the inventory,
        /// and any interactive object that blocks this item refuses the pickup. Only after
        /// pickup.Take succeeds do the optional melee attack, the heavy-lift animation with hurt
        /// sound for heavy objects, and the storing or counting step follow.
        /// </summary>
        public bool TakeItem(Pickup pickup)
        {
            ItemSettings itemSettings = pickup.Settings;
            string[] requiredItems = itemSettings.RequiredItems;
            for (int i = 0; i < requiredItems.SafeLength(); i++) {
                if (!HasInventoryItem(requiredItems[i]))
                {
                    return false;
                }
            }
            foreach (InteractiveObject interactiveObject in GameplayDirector.InteractiveObjects)
            {
                if (interactiveObject.IsBlockingItem(pickup.Settings))
                {
                    return false;
                }
            }
            bool result = pickup.Take(this);
            if (!result)
            {
                return false;
            }
            TryActivateMeleeWeaponToPickup(pickup);
            if (pickup.Settings.IsHeavyObject)
            {
                PlayerController.PlayPickupHeavyObjectAnimation();
                PlayHurtSound();
            }
            // The as-cast gives null for items that are not InventoryItemSettings, so
            // PickupInventoryItem returns false and the pickup counts as a wish. Money is placed,
            // every wish with this item ID is removed, the counter rises by one and Collected is
            // sent.
            if (!PickupInventoryItem(itemSettings as InventoryItemSettings))
            {
                GameplayDirector.MoneyManager.PlaceMoneyFor(pickup);
                m_WishList.RemoveAll((obj) => obj.Item.ID == itemSettings.ID);
                WishesFulfilled++;
                Messages.Send(MessageID.Pickup.Collected, this, pickup);
            }
            return true;
        }
        /// <summary>
        /// Returns false for null, which is how TakeItem tells a collectible apart from an
        /// inventory item.
        /// </summary>
        public bool PickupInventoryItem(InventoryItemSettings item)
        {
            if (item == null)
            {
                return false;
            }
            m_Inventory.AddNotNull(item);
            Messages.Send(MessageID.Player.InventoryItemTaken, this, item);
            return true;
        }
        /// <summary>
        /// Does nothing, and sends no message, when no entry has the ID.
        /// </summary>
        public void RemoveFromInventory(string itemID)
        {
            InventoryItemSettings foundItem = m_Inventory.Find((obj) => obj.ID == itemID);
            if (foundItem == null)
            {
                return;
            }
            m_Inventory.Remove(foundItem);
            Messages.Send(MessageID.Player.InventoryItemRemoved, this, foundItem);
        }
        public int GetInventoryItemCount(string itemID)
        {
            return m_Inventory.FindAll((obj) => obj.ID == itemID).Count;
        }
        public void DropItem()
        {

        }
        /// <summary>
        /// The player first leaves any entered object and is paralysed with the effect. They then
        /// start turning toward where the attacker stands at this moment, and are forced out of a
        /// current hiding place before the Catched message goes out.
        /// </summary>
        public void Catch(Agent attacker)
        {
            if (InObject != null)
            {
                InObject.Exit(this);
            }
            IsParalyzed = true;
            ActivateParalyseEffect();
            Vector3 direction = attacker.Position - Position;
            m_LookAtCoroutine = StartCoroutine(ForceLookAtToward_Coroutine(direction));
            if (m_CurrentHidingPlace != null)
            {
                InvalidateHidingPlace(attacker, true);
            }
            Messages.Send(MessageID.Player.Catched, this, attacker);
        }
        /// <summary>
        /// Snaps the camera to the parent's origin and rotation. A fov of zero or less leaves the
        /// current field of view.
        /// </summary>
        public void SetCameraParent(Transform parent, float fov = 0)
        {
            Camera.transform.SetParent(parent);
            Camera.transform.localPosition = Vector3.zero;
            Camera.transform.rotation = parent.rotation;
            if (fov > 0)
            {
                SetCameraFOV(fov);
            }
        }
        public void ReturnCamera()
        {
            SetCameraParent(CameraHolder);
            SetCameraFOV(m_DefaultFOV);
        }
        /// <summary>
        /// A HidingBox widens the controller radius to 0.5, which LeaveHidingPlace sets back to
        /// 0.25. An enterable place also becomes InObject.
        /// </summary>
        public void UseHidingPlace(IHidingPlace place)
        {
            m_CurrentHidingPlace = place;
            place.Use();
            m_IsHidden = true;
            if (place is HidingBox)
            {
                CharacterController.radius = 0.5f;
            }
            IEnterableObject enterableObject = place as IEnterableObject;
            if (enterableObject != null)
            {
                InObject = place as IEnterableObject;
                EnterObject(enterableObject);
            }
        }
        public void LeaveHidingPlace(IHidingPlace place)
        {
            m_IsHidden = false;
            place.Leave();
            if (place is HidingBox)
            {
                CharacterController.radius = 0.25f;
            }
            IEnterableObject enterableObject = place as IEnterableObject;
            if (enterableObject != null)
            {
                InObject = null;
                ExitObject(enterableObject);
            }
            m_CurrentHidingPlace = null;
        }
        /// <summary>
        /// Without forceLeave only the hidden flag drops. The player stays in the place and
        /// InObject is unchanged, but they are no longer reported as hidden.
        /// </summary>
        public void InvalidateHidingPlace(Agent enemy, bool forceLeave = false)
        {
            if (forceLeave)
            {
                LeaveHidingPlace(m_CurrentHidingPlace);
                return;
            }
            m_IsHidden = false;
        }
        public bool HasInventoryItem(string itemID)
        {
            foreach (InventoryItemSettings inventoryItem in m_Inventory)
            {
                if (inventoryItem.ID == itemID)
                {
                    return true;
                }
            }
            return false;
        }
        public void TeleportTo(TeleportPoint destination)
        {
            // The FOV jumps to 180, then tweens back at 150 degrees per second, so returning to a
            // default of 60 takes 0.8 seconds. Inside a HidingBox, the box's own FOV is the
            // target.
            Camera.fieldOfView = 180;
            SetPositionAndRotation(destination.Position, destination.Forward);
            PlayerController.ResetRotation();
            float nextFov = m_DefaultFOV;
            HidingBox hidingBox = m_CurrentHidingPlace as HidingBox;
            if (hidingBox != null)
            {
                nextFov = hidingBox.FOV;
            }
            SetCameraFOV(nextFov);
        }
        public void EnterObject(IEnterableObject obj)
        {
            InObject = obj;
        }
        public void ExitObject(IEnterableObject obj)
        {
            InObject = null;
        }



        #endregion

        //-----------------------------------------------------------------
        #region Agent Implementation
        //-----------------------------------------------------------------

        public override float MaxHealth => 100;
        protected override void OnInitialize()
        {
            base.OnInitialize();
            Collider = GetComponent<Collider>();
            CharacterController = GetComponent<CharacterController>();
            PlayerController = GetComponent<ComponentPlayerController>();
            // The camera holder is looked up among the children by the name CameraHolder.
            CameraHolder = this.GetComponentInChildren<Transform>("CameraHolder");
            // The wish list starts as a copy of the director's list and shrinks as collectibles
            // are taken.
            m_WishList.AddRange(GameplayDirector.Wishlist);
        }
        protected override void OnInitialized()
        {
            base.OnInitialized();
            Messages.Send(MessageID.Player.Initialized, this, null);
        }
        /// <summary>
        /// The camera is attached before the base spawn runs. Scan and paralysis state are reset on
        /// every spawn.
        /// </summary>
        protected override void OnSpawn(AgentSpawnPoint spawnPoint)
        {
            AssignCamera();
            base.OnSpawn(spawnPoint);
            IsScanAvailable = false;
            IsParalyzed = false;
            DeactivateParalyseEffect();
        }
        protected override void OnRespawn(SpawnPoint spawnPoint)
        {
            base.OnRespawn(spawnPoint);
            // Stops an unfinished turn toward a previous attacker so it does not keep rotating the
            // respawned player.
            if (m_LookAtCoroutine != null)
            {
                StopCoroutine(m_LookAtCoroutine);
                m_LookAtCoroutine = null;
            }
            IsParalyzed = false;
            DeactivateParalyseEffect();
        }
        protected override void OnUpdate()
        {
            base.OnUpdate();
            UpdateCrouchingState();
        }
        /// <summary>
        /// Returns the low target point while inside a HidingBox or while crouching, and the base
        /// position otherwise.
        /// </summary>
        protected override Vector3 GetTargetPosition()
        {
            Vector3 targetPos = base.GetTargetPosition();
            if (IsHidden)
            {
                HidingBox hidingBox = InObject as HidingBox;
                if (hidingBox != null)
                {
                    return m_TargetPositionLow.position;
                }
            }
            if (m_IsCrouching == false)
            {
                return targetPos;
            }
            else
            {
                if (m_IsCrouching)
                {
                    return m_TargetPositionLow.position;
                }
                return targetPos;
            }
        }

        #endregion

        //-----------------------------------------------------------------
        #region Internal Implementation
        //-----------------------------------------------------------------

        private IEnumerator ForceLookAtToward_Coroutine(Vector3 direction)
        {
            // Turns at up to 200 degrees per second until within 10 degrees of the direction, so
            // going from 180 degrees off to 10 takes about 0.85 seconds. Starting the angle at
            // float.MaxValue makes the loop run at least once.
            float angle = float.MaxValue;
            while (angle > 10)
            {
                Quaternion currentRotation = Quaternion.LookRotation(transform.forward.To2D());
                Quaternion desiredRotation = Quaternion.LookRotation(direction.To2D());
                float deltaTime = Time.deltaTime;
                transform.rotation = Quaternion.RotateTowards(currentRotation, desiredRotation, 200 * deltaTime);
                angle = Vector3.Angle(transform.forward.To2D(), direction.To2D());
                yield return null;
            }
            m_LookAtCoroutine = null;
        }
        /// <summary>
        /// Hidden players are left alone. Inside a crouching zone a standing player crouches, and
        /// outside it a crouched player stands only when GetCanStand found nothing overhead.
        /// </summary>
        private void UpdateCrouchingState()
        {
            if (IsHidden)
            {
                return;
            }

            CanStand = GetCanStand();
            if (IsInCrouchingZone)
            {
                if (IsCrouching)
                {
                    return;
                }
                Crouch();
            }
            else
            {
                if (IsCrouching == false)
                {
                    return;
                }
                if (CanStand == false)
                {
                    return;
                }
                Crouch();
            }
        }
        /// <summary>
        /// Casts up from Position on the Default layer, ignoring triggers, for the current
        /// controller height. While crouched that is the halved height, such as 0.9 for a 1.8
        /// stance.
        /// </summary>
        private bool GetCanStand()
        {
            float rayLen = CharacterController.height;
            RaycastHit hit = new RaycastHit();
            bool hasHit = Physics.Raycast(Position, Vector3.up, out hit, rayLen, LayerMask.GetMask("Default"), QueryTriggerInteraction.Ignore);
            return !hasHit;
        }
        private void PlayHurtSound()
        {
            AudioClip clip = m_HurtSounds.Clips.GetRandomElement();
            Audio.PlayOneShot(clip);
        }
        private void SetCameraFOV(float toFOV)
        {
            // An unchanged target starts no tween and leaves any running one in place.
            if (toFOV == Camera.fieldOfView)
            {
                return;
            }
            if (m_FOVCoroutine != null)
            {
                StopCoroutine(m_FOVCoroutine);
            }
            m_FOVCoroutine = StartCoroutine(SetFOV_Coroutine(toFOV));
        }
        /// <summary>
        /// Each frame the FOV moves by speed times deltaTime and is clamped at the target, so the
        /// exact equality test ends the loop. For example, going from 60 to 90 at 150 per second
        /// takes 0.2 seconds.
        /// </summary>
        private IEnumerator SetFOV_Coroutine(float toFOV, float speed = 150)
        {
            while (Camera.fieldOfView != toFOV)
            {
                if (toFOV > Camera.fieldOfView)
                {
                    Camera.fieldOfView = Mathf.Min(Camera.fieldOfView + Time.deltaTime * speed, toFOV);
                }
                else
                {
                    Camera.fieldOfView = Mathf.Max(Camera.fieldOfView - Time.deltaTime * speed, toFOV);
                }
                yield return null;
            }
            m_FOVCoroutine = null;
        }
        private void AssignCamera()
        {
            // Only the first call takes Camera.main. Later spawns keep the camera wherever it is
            // parented at that time.
            if (Camera != null)
            {
                return;
            }
            Camera = Camera.main;
            Camera.transform.SetParent(CameraHolder);
            Camera.gameObject.SetActive(true);
            Camera.transform.rotation = Quaternion.identity;
            Camera.transform.localPosition = Vector3.zero;
            Camera.transform.forward = CameraHolder.forward;
            m_DefaultFOV = Camera.fieldOfView;
        }
        /// <summary>
        /// Runs only when the player's settings name a melee weapon and the pickup lists that
        /// weapon among its required items. A sound plays only if a clip was found, then the melee
        /// attack animation starts.
        /// </summary>
        private void TryActivateMeleeWeaponToPickup(Pickup pickup)
        {
            if (Settings.MeleeWeaponID.IsNullOrEmpty())
            {
                return;
            }
            if (pickup.Settings.RequiredItems.Length == 0)
            {
                return;
            }
            if (!pickup.Settings.RequiredItems.Contains(Settings.MeleeWeaponID))
            {
                return;
            }
            AudioClip clip = m_MeleeSounds.Clips.GetRandomElement();
            if (clip != null)
            {
                Audio.PlayOneShot(clip);
            }
            PlayerController.AttackMelee();
        }
        private void ActivateParalyseEffect()
        {
            if (m_ParalyseEffectPrefab == null)
            {
                return;
            }
            m_ParalyseEffect = GameplayDirector.EffectManager.GetEffect(m_ParalyseEffectPrefab);
            // The effect is placed half a unit below the camera holder.
            m_ParalyseEffect.Activate(CameraHolder.position - Vector3.up * 0.5f);
        }
        private void DeactivateParalyseEffect()
        {
            if (m_ParalyseEffect == null)
            {
                return;
            }
            m_ParalyseEffect.Deactivate();
            m_ParalyseEffect = null;
        }
        private void SetGhostMode(bool isActive)
        {
            m_IsGhostMode = isActive;
        }
        /// <summary>
        /// While hidden in a place that forbids moving, this is always false. Otherwise any
        /// controller velocity counts as moving.
        /// </summary>
        private bool GetIsMoving()
        {
            if (!IsHidden)
            {
                return CharacterController.velocity.magnitude > 0;
            }
            if (m_CurrentHidingPlace != null)
            {
                if (!m_CurrentHidingPlace.CanMove)
                {
                    return false;
                }
            }
            return CharacterController.velocity.magnitude > 0;
        }

        #endregion
    }
}
