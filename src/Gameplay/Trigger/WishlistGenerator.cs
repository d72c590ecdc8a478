/*
 * Builds wishes from settings. For each person in the "Person" category, the wishlist items not
 * already wished by earlier persons are shuffled, and each generator condition then takes a random
 * number of them whose priority is in range. m_PersonalWishlist is a working buffer reused for
 * each person. Items that are taken or in conflict are removed from it, so later conditions for
 * the same person cannot pick them. The result list is appended to, never cleared.
 */
using System.Collections.Generic;
using Game.Settings;

namespace Game.Gameplay
{
    /// <summary>
    /// One generated wish, linking an item, the person wishing for it, and the priority of the
    /// condition that picked it.
    /// </summary>
    public class Wish
    {
        public ItemSettings Item { get; internal set; }
        public PersonSettings Person { get; internal set; }
        public EWishPriority Priority { get; internal set; }
    }

    public class WishlistGenerator
    {
        private List<PersonSettings> m_Persons = new List<PersonSettings>(16);
        private List<WishListItem> m_PersonalWishlist = new List<WishListItem>(32);


        public void GenerateWishlist(List<Wish> result)
        {
            // m_Persons is filled here and cleared at the end, so nothing carries over between
            // calls.
            SettingsManager.GetCategory<PersonSettings>("Person", m_Persons);
            foreach (PersonSettings personSettings in m_Persons)
            {
                GeneratePersonWishlist(personSettings, result);
            }

            m_PersonalWishlist.Clear();
            m_Persons.Clear();
        }

        private void GeneratePersonWishlist(PersonSettings person, List<Wish> result)
        {

            if (person.Generator.SafeLength() == 0)
                return;

            var wishes = person.Wishlist.Items;
            if (wishes.SafeLength() == 0)
                return;

            m_PersonalWishlist.Clear();

            foreach (WishListItem personWish in person.Wishlist.Items)
            {
                // An item already wished by an earlier person is skipped, but duplicates within
                // one person's own wishlist are both kept.
                if (result.Exists(obj => obj.Item.ID == personWish.ItemID)) continue;
                m_PersonalWishlist.Add(personWish);
            }

            m_PersonalWishlist.Shuffle();
            foreach (PersonSettings.WishlistConditionData data in person.Generator)
            {
                TryGenerateWishes(data, person, result);
            }
        }

        private void TryGenerateWishes(PersonSettings.WishlistConditionData data, PersonSettings person, List<Wish> result)
        {
            // A random amount of 0 lets this condition add nothing.
            var checkAmount = data.Amount.GetRandomValue();
            if (checkAmount == 0) return;


            int count = 0;
            int i = m_PersonalWishlist.Count;
            // Walking backwards means RemoveAt(i) only shifts entries that have already been
            // visited. With 5 items, i runs 4, 3, 2, 1, 0.
            while (i-- > 0)
            {
                WishListItem item = m_PersonalWishlist[i];

                // Example: an amount of 2 with matching items at indices 4 and 2 adds both, then
                // breaks at i = 1.
                if (count == checkAmount) break;

                // Items outside the priority range stay in the buffer for later conditions.
                if (!item.Priority.IsInRange(data.Priority))
                    continue;

                var settings = SettingsManager.GetSettings<ItemSettings>(item.ItemID);

                if (CheckHasItemConflict(settings, result))
                {
                    // A conflicting item is dropped from the buffer for good, so no later
                    // condition picks it either.
                    m_PersonalWishlist.RemoveAt(i);
                    continue;
                }

                Wish wish = new Wish()
                {
                    Priority = data.Priority,
                    Item = settings,
                    Person = person,
                };

                result.Add(wish);
                count++;

                m_PersonalWishlist.RemoveAt(i);
            }
        }

        private bool CheckHasItemConflict(ItemSettings settings, List<Wish> result)
        {

            // Without a conflicting item ID there can be no conflict.
            if (settings.ConflictingItem.IsNullOrEmpty())
                return false;

            if (result.Exists(obj => obj.Item.ID == settings.ConflictingItem))
                return true;

            // Example: items A and B conflict with each other and both remain in the buffer. When
            // A is checked, B is still in the buffer, so A is removed. When B is checked later, A
            // is gone from both lists, so B can be chosen.
            if (m_PersonalWishlist.Exists(obj => obj.ItemID == settings.ConflictingItem))
                return true;

            return false;
        }
    }
}
