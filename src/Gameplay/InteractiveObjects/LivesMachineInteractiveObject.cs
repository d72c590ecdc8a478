/*
 * Vending machine that offers the player one extra life through an offer view, either paid with
 * the required items or granted through the view's add result. Only a Player may use it, and only
 * while lives are below the maximum; using it starts a coroutine that waits on the view. A granted
 * life plays a sound. Reaching the maximum despawns the machine with an effect and a sound;
 * otherwise it hides itself after half a second. It subscribes to player respawns in
 * initialization and unsubscribes in deinitialization.
 */
using System.Collections;
using UnityEngine;
using Game.GUI;
using Game.Localization;

namespace Game.Gameplay
{
    public class LivesMachineInteractiveObject : VendingMachineInteractiveObject
    {
        [SerializeField] private GameplayEffect m_DespawnEffect = null;
        [SerializeField] private AudioClip m_DespawnSound = null; 
        [SerializeField] private AudioClip m_LifeAddedSound = null;

        protected override void OnInitialized()
        {
            base.OnInitialized();

            Messages.Subscribe(MessageID.Player.Respawned, this, OnPlayerRespawned);

            Debug.Log("====> BoostMachineInteractiveObject.OnInitialized这里隐藏了游戏中增加生命值的机器");
            this.gameObject.active = false;
        }

        protected override void OnDeinitialized()
        {
            base.OnDeinitialized();

            Messages.Unsubscribe(MessageID.Player.Respawned, this, OnPlayerRespawned);
        }

        protected override void OnInteraction(Agent agent)
        {
            base.OnInteraction(agent);

            StartCoroutine(MakeOffer_Coroutine(agent));
        }

        /// <summary>
        /// The base rules must pass first; enemies and other non-players are refused, and so is a
        /// player with full lives, for example 3 of 3.
        /// </summary>
        protected override bool OnCanInteract(Agent agent)
        {
            if(base.OnCanInteract(agent) == false)
            {
                return false;
            }

            Player player = agent as Player;
            if(player == null)
            {
                return false;
            }

            return agent.GameplayDirector.Lives < agent.GameplayDirector.MaxLives;
        }

        private void OnPlayerRespawned(object sender, object data)
        {
            Debug.Log("====> BoostMachineInteractiveObject.OnInitialized这里隐藏了游戏中增加生命值的机器2  原本是true");
            SetActive(false);
        }

        /// <summary>
        /// Polls the view once per frame until it leaves the Active state. FinishedAdd grants a
        /// life with no payment; FinishedBought grants one only if the player had the required
        /// items when the offer opened, and only then charges for them. Any other result grants
        /// nothing.
        /// </summary>
        private IEnumerator MakeOffer_Coroutine(Agent agent)
        {
            var view = GameplayDirector.Scene.Frontend.Show<OfferView>();
            string text = LocalizationManager.GetText(1104);
            Player player = agent as Player;

            bool hasRequiredItems = HasRequiredItems(player);

            view.Show(Icon, ItemNameTextID, text, RequiredItemID, ItemsRequired, hasRequiredItems);

            while (view.Result == OfferView.EResultType.Active)
            {
                yield return null;
            }

            view.Close();

            bool processed = false;
            if(view.Result == OfferView.EResultType.FinishedAdd)
            {
                processed = true;
            }
            else if(view.Result == OfferView.EResultType.FinishedBought)
            {
                if(hasRequiredItems)
                {
                    processed = true;
                    ProcessPayment(player);
                }
            }

            if(processed)
            {
                GameplayDirector.AddLife();
                GameplayDirector.AudioManager.Interactives.PlayOneShot(m_LifeAddedSound);

                // At or above the maximum, for example going from 2 to 3 of 3 lives, the machine
                // despawns at once and skips the delay.
                if (GameplayDirector.Lives >= GameplayDirector.MaxLives)
                {
                    Despawn();
                    yield break;
                }

                yield return new WaitForSeconds(0.5f);
                SetActive(false);
            }
        }

        /// <summary>
        /// Plays the despawn sound and the despawn effect at this object's position, then
        /// deactivates the GameObject.
        /// </summary>
        private void Despawn()
        {
            GameplayDirector.AudioManager.Interactives.PlayOneShot(m_DespawnSound);

            GameplayEffect despawnEffect = GameplayDirector.EffectManager.GetEffect(m_DespawnEffect);
            if(despawnEffect != null)
            {
                despawnEffect.Activate(Position);
            }

            Debug.Log("====> BoostMachineInteractiveObject.OnInitialized这里隐藏了游戏中增加生命值的机器3");
            gameObject.active = false;
        }
    }
}
