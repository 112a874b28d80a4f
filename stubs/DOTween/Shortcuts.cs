// Stand-in for DOTween's DO* shortcuts (ShortcutExtensions and the UI/Physics/Sprite modules) on Transform,
// Rigidbody, Material, AudioSource, Camera, CanvasGroup, Graphic (Image, Text, TMP_Text) and
// SpriteRenderer. Holds only what src calls. Each one tweens the real property over the loop's frames;
// jumps, punches and shakes follow simple curves (a parabola per jump, a damped sine, a fading random
// offset) and end where DOTween's do.
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    internal static class Make
    {
        private static readonly System.Random random = new System.Random(1);

        public static Tweener V3(object target, DOGetter<Vector3> get, DOSetter<Vector3> set, Vector3 end, float duration, Func<Vector3, Vector3, float, Vector3> blend = null)
            => new TweenerCore<Vector3, Vector3, NoOptions>(get, set, end, duration, blend ?? ((a, b, t) => a + (b - a) * t)) { target = target };

        public static Tweener F(object target, DOGetter<float> get, DOSetter<float> set, float end, float duration)
            => new TweenerCore<float, float, NoOptions>(get, set, end, duration, (a, b, t) => a + (b - a) * t) { target = target };

        public static Tweener C(object target, DOGetter<Color> get, DOSetter<Color> set, Color end, float duration)
            => new TweenerCore<Color, Color, NoOptions>(get, set, end, duration,
                (a, b, t) => new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t)) { target = target };

        // Moves by a total amount, adding only the change of each step so several can run on one value.
        public static Tweener By(object target, Vector3 by, float duration, Action<Vector3> add, Func<Vector3, float, Vector3> curve = null)
        {
            var applied = Vector3.zero;
            return V3(target, () => Vector3.zero, v => { add(v - applied); applied = v; }, by, duration,
                curve == null ? null : (a, b, t) => curve(b, t));
        }

        public static Vector3 Angles(Vector3 a, Vector3 b, float t) => new Vector3(Angle(a.x, b.x, t), Angle(a.y, b.y, t), Angle(a.z, b.z, t));
        private static float Angle(float a, float b, float t) => a + (((b - a) % 360 + 540) % 360 - 180) * t;

        public static Vector3 Punch(Vector3 punch, float t, int vibrato) => t >= 1 ? Vector3.zero : punch * ((1 - t) * (float)Math.Sin(t * Math.PI * Math.Max(vibrato, 1)));

        public static Vector3 Shake(Vector3 strength, float t, bool fadeOut)
        {
            if (t >= 1) return Vector3.zero;
            var k = fadeOut ? 1 - t : 1;
            return new Vector3(strength.x * R() * k, strength.y * R() * k, strength.z * R() * k);
        }

        private static float R() => (float)(random.NextDouble() * 2 - 1);

        public static Vector3 Jump(Vector3 a, Vector3 b, float t, float power, int jumps)
        {
            var f = t >= 1 ? 0 : t * Math.Max(jumps, 1) % 1;
            return a + (b - a) * t + Vector3.up * (power * 4 * f * (1 - f));
        }

        public static Sequence JumpSequence(object target, DOGetter<Vector3> get, DOSetter<Vector3> set, Vector3 end, float power, int jumps, float duration)
        {
            var move = V3(target, get, set, end, duration, (a, b, t) => Jump(a, b, t, power, jumps)).SetEase(Ease.Linear);
            var jump = DOTween.Sequence().Append(move);
            jump.target = target;
            return jump;
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// Returns nothing and takes no complete flag in this stub, unlike DOTween's DOKill, which
        /// can complete the tweens before killing them and returns how many it killed.
        /// </summary>
        public static void DOKill(this Component target) => TweenManager.Kill(target);

        /// <summary>
        /// The snapping flag is ignored in this stub, whereas DOTween smoothly snaps the tweened
        /// values to whole numbers when it is true; the same holds for every snapping parameter
        /// below.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => Make.V3(target, () => target.position, v => target.position = v, endValue, duration);

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
            => Make.F(target, () => target.position.y, y => { var p = target.position; p.y = y; target.position = p; }, endValue, duration);

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => Make.V3(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
            => Make.F(target, () => target.localPosition.x, x => { var p = target.localPosition; p.x = x; target.localPosition = p; }, endValue, duration);

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
            => Make.F(target, () => target.localPosition.y, y => { var p = target.localPosition; p.y = y; target.localPosition = p; }, endValue, duration);

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
            => Make.V3(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration, Make.Angles);

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
            => Make.V3(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration, Make.Angles);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
            => Make.V3(target, () => target.localScale, v => target.localScale = v, endValue, duration);

        public static Tweener DOScale(this Transform target, float endValue, float duration)
            => target.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
            => Make.JumpSequence(target, () => target.position, v => target.position = v, endValue, jumpPower, numJumps, duration);

        public static Tweener DOBlendableLocalMoveBy(this Transform target, Vector3 byValue, float duration)
            => Make.By(target, byValue, duration, d => target.localPosition += d);

        public static Tweener DOBlendableRotateBy(this Transform target, Vector3 byValue, float duration)
            => Make.By(target, byValue, duration, d => target.eulerAngles += d);

        /// <summary>
        /// Elasticity is ignored in this stub, so the punch swings evenly about the start, while
        /// DOTween uses it to set how far the value goes back past its start when bouncing; the
        /// same holds for DOPunchScale and DOPunchRotation below.
        /// </summary>
        public static Tweener DOBlendablePunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
            => Make.By(target, punch, duration, d => target.localEulerAngles += d, (p, t) => Make.Punch(p, t, vibrato)).SetEase(Ease.Linear);

        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
            => Make.V3(target, () => target.localScale, v => target.localScale = v, punch, duration, (a, p, t) => a + Make.Punch(p, t, vibrato)).SetEase(Ease.Linear);

        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
            => Make.V3(target, () => target.localEulerAngles, v => target.localEulerAngles = v, punch, duration, (a, p, t) => a + Make.Punch(p, t, vibrato)).SetEase(Ease.Linear);

        /// <summary>
        /// Vibrato and randomness are ignored here, and a fresh random offset is drawn every frame,
        /// whereas DOTween sets how much the shake vibrates from vibrato and how widely its
        /// directions vary from randomness; the same holds for the rotation and camera shakes
        /// below.
        /// </summary>
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
            => Make.V3(target, () => target.localPosition, v => target.localPosition = v, new Vector3(strength, strength, strength), duration,
                (a, s, t) => a + Make.Shake(s, t, fadeOut)).SetEase(Ease.Linear);

        public static Tweener DOShakeRotation(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool fadeOut = true)
            => Make.V3(target, () => target.localEulerAngles, v => target.localEulerAngles = v, strength, duration, (a, s, t) => a + Make.Shake(s, t, fadeOut)).SetEase(Ease.Linear);

        public static Tweener DOShakePosition(this Camera target, float duration, float strength = 3, int vibrato = 10, float randomness = 90, bool fadeOut = true)
        {
            var tween = target.transform.DOShakePosition(duration, strength, vibrato, randomness, false, fadeOut);
            tween.target = target;
            return tween;
        }

        public static Tweener DOFieldOfView(this Camera target, float endValue, float duration)
            => Make.F(target, () => target.fieldOfView, v => target.fieldOfView = v, endValue, duration);

        public static Tweener DOColor(this Material target, Color endValue, float duration)
            => Make.C(target, () => target.color, c => target.color = c, endValue, duration);

        public static Tweener DOFloat(this Material target, float endValue, string property, float duration)
            => Make.F(target, () => target.GetFloat(property), v => target.SetFloat(property, v), endValue, duration);

        public static Tweener DOFade(this AudioSource target, float endValue, float duration)
            => Make.F(target, () => target.volume, v => target.volume = v, endValue, duration);
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
            => Make.F(target, () => target.alpha, v => target.alpha = v, endValue, duration);

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
            => Make.F(target, () => target.color.a, a => { var c = target.color; c.a = a; target.color = c; }, endValue, duration);

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
            => Make.C(target, () => target.color, c => target.color = c, endValue, duration);

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
            => Make.F(target, () => target.fillAmount, v => target.fillAmount = v, Mathf.Clamp01(endValue), duration);

        public static TweenerCore<string, string, StringOptions> DOText(this Text target, string endValue, float duration, bool richTextEnabled = true)
        {
            var tween = DOTween.To(() => target.text, v => target.text = v, endValue, duration);
            tween.plugOptions.richTextEnabled = richTextEnabled;
            tween.target = target;
            return tween;
        }
    }

    public static class DOTweenModulePhysics
    {
        /// <summary>
        /// Writes Rigidbody.position directly, while DOTween's physics module moves the body
        /// through MovePosition; the same holds for DOMoveY and DOJump below.
        /// </summary>
        public static Tweener DOMove(this Rigidbody target, Vector3 endValue, float duration, bool snapping = false)
            => Make.V3(target, () => target.position, v => target.position = v, endValue, duration);

        public static Tweener DOMoveY(this Rigidbody target, float endValue, float duration, bool snapping = false)
            => Make.F(target, () => target.position.y, y => { var p = target.position; p.y = y; target.position = p; }, endValue, duration);

        public static Sequence DOJump(this Rigidbody target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
            => Make.JumpSequence(target, () => target.position, v => target.position = v, endValue, jumpPower, numJumps, duration);
    }

    public static class DOTweenModuleSprite
    {
        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
            => Make.F(target, () => target.color.a, a => { var c = target.color; c.a = a; target.color = c; }, endValue, duration);
    }
}
