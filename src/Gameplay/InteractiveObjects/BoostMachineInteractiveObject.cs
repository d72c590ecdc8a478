/*
 * A vending machine that sells an attribute boost defined in BoosterSettings. Interacting opens an
 * OfferView naming the first modifier's attribute and percentage, then waits until the view is no
 * longer active. A FinishedAdd result registers this object as an attribute modifier on the agent
 * without payment. FinishedBought registers it only if the player could pay when the offer opened,
 * after ProcessPayment. Once registered, GetModifiers supplies every modifier in the settings.
 */
using System.Collections;
using System.Collections.Generic;

namespace Game.Gameplay
{
    using Attributes;
    using GUI;
    using RPG;
    using Settings;

    public class BoostMachineInteractiveObject : VendingMachineInteractiveObject, IAttributeModifier
    {
        [SettingsID(typeof(BoosterSettings))]
        [UnityEngine.SerializeField]
        private string BoosterID;

        private BoosterSettings m_Settings;

        #region IAttributeModifier

        /// <summary>
        /// Walks the modifiers backwards, so they are added in reverse order; a null or empty array
        /// adds nothing.
        /// </summary>
        void IAttributeModifier.GetModifiers(List<AttributeData> list)
        {
            var data = m_Settings.Modifiers;
            var length = data.SafeLength();

            while (length-- > 0)
                list.Add(data[length]);
        }

        #endregion

        protected override void OnInitialized()
        {
            base.OnInitialized();
            // Settings are looked up by the inspector ID and must exist before any interaction or
            // registration.
            m_Settings = SettingsManager.GetSettings<BoosterSettings>(BoosterID);
            
            UnityEngine.Debug.Log("====> BoostMachineInteractiveObject.OnInitialized这里隐藏了游戏中的看广告的机器");
            try
            {
                UnityEngine.AndroidJavaClass jc = new UnityEngine.AndroidJavaClass("com.garrara.ShoppingMadness.vivo.a");// Unity中调用Java
                int b = jc.CallStatic<int> ("b");

                if (b == 0)
                {
                    gameObject.active = true;
                }
                else
                {
                    gameObject.active = true;
                }
            }
            catch
            {
                gameObject.active = true;
            }
        }

        protected override void OnInteraction(Agent agent)
        {
            base.OnInteraction(agent);
            StartCoroutine(OfferBoost_Coroutine(agent));
        }

        private IEnumerator OfferBoost_Coroutine(Agent agent)
        {
            var view = GameplayDirector.Scene.Frontend.Show<OfferView>();

            // Only the first modifier is offered, although GetModifiers applies them all.
            var modifier = m_Settings.Modifiers.GetFirstOrDefault();
            var attribute = SettingsManager.GetSettings<AttributeSettings>(modifier.AttributeID);

            var text = Localization.LocalizationManager.GetText(attribute.NameID);
            // The value is a fraction shown as a whole percent. For example, 0.15 gives "NAME
            // +15%".
            var description = "{0} +{1:0}%".FormatWith(text.ToUpper(), modifier.Value * 100);

            var player = agent as Player;
            // Affordability is fixed now, so items lost while the view is open do not cancel the
            // purchase check.
            var canBuy = HasRequiredItems(player);

            view.Show(attribute.Icon, ItemNameTextID, description, RequiredItemID, ItemsRequired, canBuy);

            while (view.Result == OfferView.EResultType.Active)
                yield return null;

            view.Close();
            // Waits one frame after closing before applying the result.
            yield return null;

            if (view.Result == OfferView.EResultType.FinishedAdd)
            {
                agent.Attributes.Register(this);
                yield break;
            }

            if (view.Result == OfferView.EResultType.FinishedBought && canBuy)
            {
                ProcessPayment(player);
                agent.Attributes.Register(this);
            }
        }
    }
}
