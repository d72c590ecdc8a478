/*
 * Shows one screen marker per enemy. Markers are cloned lazily once the gameplay director has
 * enemies, shown on a radar contact message and hidden on a disable message. Each frame, every
 * activated marker is moved to its target's screen position by CalculateScreenPosition. That
 * method keeps markers inside the screen, shrunk by m_ScreenOffset and with rounded corners, and
 * pushes off-screen or behind-camera targets to the border along the ray from the centre. Hiding
 * is immediate when forced or when the radar is inactive, and otherwise staggered by a coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Game.Gameplay;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Game.GUI
{
    public class HUDRadar : HUDControl
    {
        /// <summary>
        /// Fraction of the screen's width and height that Width and Height remove; (0.1, 0) on a
        /// 1920-wide screen gives a Width of 1728.
        /// </summary>
        [SerializeField] private Vector2 m_ScreenOffset = new Vector2(0f, 0f);
        [SerializeField] private AudioClip m_Start;
        [SerializeField] private AudioClip m_Contact;
        [SerializeField] private AudioClip m_End;

        private List<HUDRadarItem> m_RadarItems = new List<HUDRadarItem>(8);
        private HUDRadarItem m_Prefab;
        private bool m_IsInitialized;
        private float m_CornerRadius;
        private Vector3 m_ScreenCenter;

        private readonly Vector2 PIVOT_CENTER = new Vector2(0.5f, 0.5f);

        private readonly WaitForSeconds m_WaitFor = new WaitForSeconds(0.5f);

        private float Width  => Screen.width  - Screen.width  * m_ScreenOffset.x;
        private float Height => Screen.height - Screen.height * m_ScreenOffset.y;

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // Corner radius and centre are fixed here from the screen size at this moment; on
            // 1920x1080 with zero offset they are 600 and (960, 540).
            m_CornerRadius = Height / 1.8f;
            m_ScreenCenter = new Vector2(Width, Height) / 2f;
            m_Prefab       = GetComponentInChildren<HUDRadarItem>(true);
            m_Prefab.gameObject.SetActive(false);

            Messages.Subscribe(MessageID.Radar.Contact, this, OnContact);
            Messages.Subscribe(MessageID.Radar.Disabled, this, OnRadarDisabled);
        }

        protected override void OnDeinitialize()
        {
            base.OnDeinitialize();

            foreach (var item in m_RadarItems)
            {
                if (item == null)
                {
                    continue;
                }

                Destroy(item.gameObject);
            }

            m_RadarItems.Clear();
            Messages.Unsubscribe(MessageID.Radar.Contact, this, OnContact);
            Messages.Unsubscribe(MessageID.Radar.Disabled, this, OnRadarDisabled);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            // InitializeRadar leaves the flag false while the frontend, director or enemy list
            // isn't ready, so this retries every frame until it succeeds.
            if (!m_IsInitialized)
            {
                InitializeRadar();
            }

            if (!m_IsInitialized)
            {
                return;
            }

            var itemsCount = m_RadarItems.Count;
            for (var i = 0; i < itemsCount; i++)
            {
                var item = m_RadarItems[i];

                // Markers whose IsActivated is false, including ones still playing their end
                // tweens, keep their last position.
                if (!item.IsActivated)
                {
                    continue;
                }

                item.transform.position = CalculateScreenPosition(item.Target.TargetPosition, true, item);
            }
        }

        private void OnContact(object sender, object data)
        {
            Frontend.AudioSource.PlayOneShot(m_Contact);
            SetTargetActive(data as Agent, true);
        }

        private void OnContactLost(object sender, object data)
        {
            SetTargetActive(data as Agent, false);
        }

        private void OnRadarDisabled(object sender, object data)
        {
            // Convert.ToBoolean turns a null payload into false, so a message without data takes
            // the non-forced path.
            var force = Convert.ToBoolean(data);
            // Coroutines can't run on an inactive object, so an inactive radar hides all active
            // markers in one pass, as a forced request does; force also makes each marker skip its
            // end tweens.
            if (!isActiveAndEnabled || force)
            {
                var itemsCount = m_RadarItems.Count;
                for (var i = 0; i < itemsCount; i++)
                {
                    var item = m_RadarItems[i];

                    if (!item.IsActivated)
                    {
                        continue;
                    }

                    SetTargetActive(item.Target, false, force);
                }

                return;
            }

            StartCoroutine(RadarDisabled_Coroutine());
        }

        private void SetTargetActive(Agent target, bool isActive, bool force = false)
        {
            if (target == null)
            {
                return;
            }

            var item = GetRadarItem(target);
            if (item == null)
            {
                return;
            }

            // The position is set before Activate so that a newly shown marker doesn't appear for
            // a frame at its old spot.
            item.transform.position = CalculateScreenPosition(item.Target.TargetPosition, true, item);
            item.Activate(isActive, force);
        }

        private HUDRadarItem GetRadarItem(Agent target)
        {
            var itemsCount = m_RadarItems.Count;
            for (var i = 0; i < itemsCount; i++)
            {
                var item = m_RadarItems[i];

                if (item.Target != target)
                {
                    continue;
                }

                return item;
            }

            return null;
        }

        private void InitializeRadar()
        {
            if (m_IsInitialized)
            {
                return;
            }

            if (Frontend == null)
            {
                return;
            }

            if (Frontend.GameplayDirector == null)
            {
                return;
            }

            var director = Frontend.GameplayDirector;
            var player   = director.Player;
            var patrols  = director.Enemies;

            if (patrols.Count == 0)
            {
                return;
            }

            foreach (var patrol in patrols)
            {
                // Each clone gets its enemy and the player, then stays hidden until a contact for
                // that enemy.
                var item = Instantiate(m_Prefab, transform);
                item.Target = patrol;
                item.Initialize_Internal(player);
                item.gameObject.SetActive(false);
                m_RadarItems.Add(item);
            }

            m_IsInitialized = true;
        }

        private IEnumerator RadarDisabled_Coroutine()
        {
            for (var i = 0; i < m_RadarItems.Count; i++)
            {
                var item = m_RadarItems[i];

                if (!item.IsActivated)
                {
                    continue;
                }

                SetTargetActive(item.Target, false);
                // Each hidden marker is followed by a random pause of 0.1 to 0.5 s, so three
                // active markers take 0.3 to 1.5 s in all.
                yield return new WaitForSeconds(Random.Range(0.1f, 0.5f));
            }
        }

        private Vector3 CalculateScreenPosition(Vector3 position, bool showOffscreen, HUDRadarItem item)
        {
            var rectTransform = item.RectTransform;
            var itemScale = rectTransform.localScale;
            var pivot = rectTransform.pivot;
            // Half the marker's on-screen size: sizeDelta is halved, then multiplied by the canvas
            // scale factor and the local scale; a 40x40 marker at scale 1 and factor 1 gives (20,
            // 20).
            var itemSize = rectTransform.sizeDelta * 0.5f;
            itemSize *= Frontend.GetComponent<Canvas>().scaleFactor;
            itemSize.x *= itemScale.x;
            itemSize.y *= itemScale.y;

            var targetPos = Camera.main.WorldToScreenPoint(position);
            // A positive z means the point is in front of the camera; the point is moved from the
            // marker's pivot to its centre, using the full height for both axes.
            targetPos = GetCenterPosition(targetPos, itemSize.y * 2f, pivot);

            var screenWidth  = Width;
            var screenHeight = Height;
            // With showOffscreen, the allowed area is the screen inset by the half size, for
            // example x in [20, 1900] and y in [20, 1060] on 1920x1080; without it, points up to
            // 30% beyond every edge still count as visible.
            var width  = !showOffscreen ? screenWidth  * 1.30f : screenWidth  - itemSize.x;
            var height = !showOffscreen ? screenHeight * 1.30f : screenHeight - itemSize.y;
            var left   = !showOffscreen ? -screenWidth * 0.30f : itemSize.x;
            var bottom = !showOffscreen ? -screenHeight * 0.30f : itemSize.y;
            var r      = m_CornerRadius - itemSize.y;

            var isOnScreen = targetPos.z > 0;
            var isOffLeft  = targetPos.x < left;
            var isOffRight = targetPos.x > width;
            var isOffBot   = targetPos.y < bottom;
            var isOffTop   = targetPos.y > height;

            if (isOnScreen && !isOffLeft && !isOffRight && !isOffBot && !isOffTop)
            {
                var isCorner = IsInCorner(targetPos, r);
                // A visible point keeps its place unless showOffscreen is set and it lies past a
                // rounded corner; in that case it falls through to the clamping below.
                if (!isCorner || isCorner && !showOffscreen)
                {
                    return GetPivotPosition(targetPos, itemSize.y * 2f, pivot);
                }
            }

            if (!isOnScreen)
            {
                // Behind the camera the projection is mirrored: (500, 300) becomes (1420, -300) on
                // a 1920-wide screen, so the marker points to the opposite side.
                targetPos *= -1;
                targetPos.x += screenWidth;
            }

            if (!showOffscreen)
            {
                return GetPivotPosition(targetPos, itemSize.y * 2f, pivot);
            }

            // From here the point is relative to the centre and is moved onto the inset border
            // along the ray from the centre: first to the top or bottom edge, then to a side edge
            // if that overshoots.
            targetPos -= m_ScreenCenter;
            Vector3 max = Vector3.zero;
            max.x = m_ScreenCenter.x - itemSize.x;
            max.y = m_ScreenCenter.y - itemSize.y;
            // Example with centre (960, 540) and half size 20: the relative point (1920, 480)
            // gives max (940, 520) and slope 0.25; reaching the top edge needs x 2080, which is
            // beyond 940, so the point becomes (940, 235).
            var m = targetPos.y / targetPos.x;
            int sign = targetPos.y > 0f ? 1 : -1;

            targetPos.x = sign * max.y / m;
            targetPos.y = sign * max.y;

            if (targetPos.x > max.x)
            {
                targetPos.x = max.x;
                targetPos.y = max.x * m;
            }
            else if (targetPos.x < -max.x)
            {
                targetPos.x = -max.x;
                targetPos.y = -max.x * m;
            }

            // The border point is pulled onto the rounded corner if it lies past the arc, then
            // shifted back to pivot and screen coordinates.
            targetPos = CalculateCornerPosition(targetPos, r);
            targetPos = GetPivotPosition(targetPos, itemSize.y * 2f, pivot);
            targetPos += m_ScreenCenter;
            return targetPos;
        }

        private Vector3 CalculateCornerPosition(Vector3 targetPos, float radius)
        {
            // Arc centre relative to the screen centre; a point is in a corner only when both
            // coordinates lie beyond it. With r 580 on 1080p it is (380, -40), so the vertical
            // test always passes.
            var corner = new Vector3(m_ScreenCenter.x - radius, m_ScreenCenter.y - radius, 0);

            var outOfBounds = Mathf.Abs(targetPos.x) > corner.x && Mathf.Abs(targetPos.y) > corner.y;
            if (!outOfBounds)
            {
                return targetPos;
            }

            corner.x *= Mathf.Sign(targetPos.x);
            corner.y *= Mathf.Sign(targetPos.y);

            // Points closer to the arc centre than radius are already inside the rounded shape;
            // points farther away are moved onto the arc at the same angle.
            var distance = Vector3.Distance(corner, targetPos);
            if (distance < radius)
            {
                return targetPos;
            }

            var diffX = targetPos.x - corner.x;
            var diffY = targetPos.y - corner.y;
            var angle = Mathf.Atan2(diffY, diffX);

            targetPos.x = corner.x + radius * Mathf.Cos(angle);
            targetPos.y = corner.y + radius * Mathf.Sin(angle);
            return targetPos;
        }

        private bool IsInCorner(Vector3 targetPos, float radius)
        {
            // Same test as CalculateCornerPosition but on absolute screen coordinates, returning
            // true only for points outside the arc.
            targetPos.x -= m_ScreenCenter.x;
            targetPos.y -= m_ScreenCenter.y;
            var corner = new Vector3(m_ScreenCenter.x - radius, m_ScreenCenter.y - radius, 0);

            var ax = targetPos.x >= 0 ? targetPos.x : -targetPos.x;
            var ay = targetPos.y >= 0 ? targetPos.y : -targetPos.y;
            var outOfBounds = ax > corner.x && ay > corner.y;
            if (!outOfBounds)
            {
                return false;
            }

            corner.x *= targetPos.x >= 0f ? 1f : -1f;
            corner.y *= targetPos.y >= 0f ? 1f : -1f;

            var distance = Vector3.Distance(corner, targetPos);
            outOfBounds = distance > radius;
            return outOfBounds;
        }

        /// <summary>
        /// Shift between pivot and centre: with pivot (0.5, 0) and size 40, y rises by 20, and
        /// GetPivotPosition undoes it.
        /// </summary>
        private Vector3 GetCenterPosition(Vector3 screenPos, float size, Vector2 pivot)
        {
            screenPos.x = screenPos.x + size * (PIVOT_CENTER.x - pivot.x);
            screenPos.y = screenPos.y + size * (PIVOT_CENTER.y - pivot.y);
            return screenPos;
        }

        private Vector3 GetPivotPosition(Vector3 screenPos, float size, Vector2 pivot)
        {
            screenPos.x = screenPos.x - size * (PIVOT_CENTER.x - pivot.x);
            screenPos.y = screenPos.y - size * (PIVOT_CENTER.y - pivot.y);
            return screenPos;
        }
    }
}
