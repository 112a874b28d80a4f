/*
 * The game's shared helpers. Static: deep child lookup, conversions, dice (Roll* and
 * RandomByRate100), clearing lists of created objects, the single selection markers
 * (selecting, arrows), timers on the engine loop (FrequenceDo / FrequenceFrameDoStatic are UniRx
 * intervals whose first tick comes one interval after the call), text formatting, level cost
 * curves, colour blending and the ray, ground and layer helpers (ground is layer 10, obstacles
 * layer 8). Instance (Utility.Instance, made on first use if FacadeMgr has not made it): one-shot
 * waits and coroutines that spread work over frames, the battle cursors, job tips and mouse
 * directions. The cursor textures are inspector values; made from code they stay null, which
 * Cursor.SetCursor takes as the default cursor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UniRx;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class Utility : MonoManagerBase
{
    const int GroundMask = 1 << 10;
    const int ObstacleMask = 1 << 8;

    static Utility instance;
    static GameObject selecting2, selectArrow, arrow;
    static readonly Dictionary<Material, Color> flashing = new Dictionary<Material, Color>();

    public static int lastSeed;
    public static GameObject selecting;

    public Texture2D Attack;
    public Texture2D Normal;
    public Texture2D Self;

    public static Utility Instance
    {
        get
        {
            if (instance == null)
            {
                instance = ManagerFactory.CreateMonoManager<Utility>();
            }
            return instance;
        }
    }

    void Awake()
    {
        instance = this;
    }

    #region Lookup and conversion

    // The first descendant (depth first) named name that has a T; null when there is none.
    public static T FindChild<T>(Transform parent, string name) where T : Component
    {
        if (parent == null)
        {
            return null;
        }
        foreach (Transform child in parent)
        {
            if (child.name == name)
            {
                var found = child.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            var deeper = FindChild<T>(child, name);
            if (deeper != null)
            {
                return deeper;
            }
        }
        return null;
    }

    public static CharacterBattleCtrl GetCBC(GameObject go)
    {
        return go == null ? null : go.transform.GetComponentInParent<CharacterBattleCtrl>();
    }

    public static int CTInt(object value)
    {
        return Convert.ToInt32(value, CultureInfo.InvariantCulture);
    }

    public static long CTLong(object value)
    {
        return Convert.ToInt64(value, CultureInfo.InvariantCulture);
    }

    public static bool CTBoolean(object value)
    {
        return Convert.ToBoolean(value, CultureInfo.InvariantCulture);
    }

    // Whether bit (int)value is set in mask (the inspector's enum-flag fields store one bit per member).
    public static bool BinaryEnum(int mask, Enum value)
    {
        return (mask & (1 << Convert.ToInt32(value))) != 0;
    }

    public static int GetStringNum(string text)
    {
        return text == null ? 0 : text.Sum(c => (int)c);
    }

    #endregion

    #region Dice

    // True with probability p (0..1).
    public static bool Roll(double p)
    {
        return Random.Range(0f, 1f) < p;
    }

    // True with probability rate percent: 100 always, 0 never.
    public static bool Roll100(double rate)
    {
        return Random.Range(0f, 100f) < rate;
    }

    // An int in [min, max).
    public static int RollIndex(int min, int max)
    {
        return Random.Range(min, max);
    }

    public static int RollRound(int min, int max)
    {
        return Random.Range(min, max);
    }

    public static float RollRound(float min, float max)
    {
        return Random.Range(min, max);
    }

    // Picks an index with weight rates[i] out of total: a roll in [0, total) falls into the
    // running sums. Zero rates are never picked; if the rates sum to less than total the rest of
    // the range picks nothing and -1 comes back.
    public static int RandomByRate100(float[] rates, int total = 100)
    {
        float roll = Random.Range(0f, total);
        if (roll >= total)
        {
            roll = 0f;
        }
        float sum = 0f;
        for (int i = 0; i < rates.Length; i++)
        {
            if (rates[i] <= 0f)
            {
                continue;
            }
            sum += rates[i];
            if (roll < sum)
            {
                return i;
            }
        }
        return -1;
    }

    #endregion

    #region Created objects and markers

    // Destroys the objects (or the objects of the components) and empties the list.
    public static void ResetCache<T>(List<T> list) where T : Object
    {
        if (list == null)
        {
            return;
        }
        foreach (var item in list)
        {
            DestroyObjectOf(item);
        }
        list.Clear();
    }

    public static void ClearObjectIColliction(ICollection<GameObject> items)
    {
        if (items == null)
        {
            return;
        }
        foreach (var item in items)
        {
            DestroyObjectOf(item);
        }
        items.Clear();
    }

    internal static void DestroyObjectOf(Object item)
    {
        if (item is Component)
        {
            item = item != null ? ((Component)item).gameObject : null;
        }
        if (item != null)
        {
            Destroy(item);
        }
    }

    // One selection frame at a time: it moves to the newly selected parent.
    public static void CreateSelecting(Transform parent, string prefab = "selecting")
    {
        selecting = PlaceMarker(selecting, parent, prefab);
    }

    public static void CreateSelecting2(Transform parent, string prefab = "selecting")
    {
        selecting2 = PlaceMarker(selecting2, parent, prefab);
    }

    public static void CreateSelectArrowing(Transform parent, string prefab = "SelectArrow")
    {
        selectArrow = PlaceMarker(selectArrow, parent, prefab);
    }

    public static void HideSelectArrowing()
    {
        if (selectArrow != null)
        {
            selectArrow.SetActive(false);
        }
    }

    public static void CreateArrowing(Transform parent, string prefab = "PickArrow")
    {
        arrow = PlaceMarker(arrow, parent, prefab);
    }

    public static void HideArrow()
    {
        if (arrow != null)
        {
            arrow.SetActive(false);
        }
    }

    static GameObject PlaceMarker(GameObject marker, Transform parent, string prefab)
    {
        if (parent == null)
        {
            return marker;
        }
        if (marker == null)
        {
            marker = ResourceMgr.CreateUIPrefab(prefab, parent, false);
            if (marker == null)
            {
                return null;
            }
        }
        marker.transform.SetParent(parent, false);
        marker.transform.localPosition = Vector3.zero;
        marker.transform.SetAsLastSibling();
        marker.SetActive(true);
        return marker;
    }

    #endregion

    #region Timers

    public static IDisposable FrequenceFrameDoStatic(float interval, int count, Action<int> onTick)
    {
        return FrequenceFrameDoStatic(interval, count, null, onTick);
    }

    // Calls onTick(0), onTick(1), ... count times, one every interval seconds (game time); the
    // owner's destruction ends it early.
    public static IDisposable FrequenceFrameDoStatic(float interval, int count, Component owner, Action<int> onTick)
    {
        return FrequenceDo(interval, count, owner, tick => onTick((int)tick), true);
    }

    // As FrequenceFrameDoStatic, with the tick number as UniRx gives it; with addToOwner the
    // ticking ends when owner is destroyed.
    public static IDisposable FrequenceDo(float interval, int count, Component owner, Action<long> onTick, bool addToOwner = true)
    {
        var period = TimeSpan.FromSeconds(Mathf.Max(0f, interval));
        var ticking = Observable.Interval(period).Take(count).Subscribe(onTick);
        if (addToOwner && owner != null)
        {
            ticking.AddTo(owner);
        }
        return ticking;
    }

    // Calls done once seconds (game time) have passed; disposing the result cancels it.
    public IDisposable WaitForSecond(float seconds, Action done)
    {
        return Observable.Timer(TimeSpan.FromSeconds(Mathf.Max(0f, seconds))).Subscribe(_ => done());
    }

    public Coroutine WaitForFrame(int frames, Action done)
    {
        return StartCoroutine(AfterFrames(frames, done));
    }

    // Calls onIndex(0..count-1), one per frame, the first at once.
    public Coroutine CreateFrameDo(int count, Action<int> onIndex)
    {
        return StartCoroutine(Spread(count, 0f, onIndex));
    }

    // Calls onIndex(0..count-1), the first at once and then one every interval seconds of real time.
    public Coroutine CreateFrameDo(int count, float interval, Action<int> onIndex)
    {
        return StartCoroutine(Spread(count, interval, onIndex));
    }

    // Calls onEntry for each entry of a snapshot of the dictionary, one per frame.
    public Coroutine CreateFrameDo<K, V>(Dictionary<K, V> entries, Action<K, V> onEntry)
    {
        var snapshot = entries == null ? new List<KeyValuePair<K, V>>() : entries.ToList();
        return StartCoroutine(Spread(snapshot.Count, 0f, i => onEntry(snapshot[i].Key, snapshot[i].Value)));
    }

    // The same walk; its callers stop the returned coroutine before starting the next one.
    public Coroutine CreateFrameDoNoDelete<K, V>(Dictionary<K, V> entries, Action<K, V> onEntry)
    {
        return CreateFrameDo(entries, onEntry);
    }

    static IEnumerator AfterFrames(int frames, Action done)
    {
        for (int i = 0; i < frames; i++)
        {
            yield return null;
        }
        done();
    }

    // A caller's list may shrink while it is walked (a potion used up while the pause wheel fills):
    // an index past its end ends the walk.
    static IEnumerator Spread(int count, float interval, Action<int> onIndex)
    {
        for (int i = 0; i < count; i++)
        {
            try
            {
                onIndex(i);
            }
            catch (ArgumentOutOfRangeException)
            {
                yield break;
            }
            yield return interval > 0f ? new WaitForSecondsRealtime(interval) : null;
        }
    }

    #endregion

    #region Text

    public static string FormatPower(CardPower power)
    {
        return power == CardPower.Ace ? "A" : ((int)power).ToString();
    }

    // Seconds as "hh:mm:ss" (parts 3), "mm:ss" (parts 2) or "ss" (parts 1).
    public static string FormatTime(double seconds, int parts)
    {
        var time = TimeSpan.FromSeconds(Math.Max(0, Math.Floor(seconds)));
        switch (parts)
        {
            case 1:
                return ((int)time.TotalSeconds).ToString("00");
            case 2:
                return ((int)time.TotalMinutes).ToString("00") + ":" + time.Seconds.ToString("00");
            default:
                return ((int)time.TotalHours).ToString("00") + ":" + time.Minutes.ToString("00") + ":" + time.Seconds.ToString("00");
        }
    }

    // A coloured "+n" / "-n" for a bonus, empty for none.
    public static string GetTipShow(double value, int roundNum)
    {
        if (value == 0)
        {
            return "";
        }
        return StringMgr.GetColor(value) + StringMgr.GetOperation(value) + Math.Abs(Math.Round(value, roundNum)) + "</color>";
    }

    #endregion

    #region Levels and equipment

    // What level lv costs: baseValue at level 1, growing by accFactor (a fraction) per level.
    public static double IncreaseValue(double baseValue, int lv, double accFactor)
    {
        return baseValue * Math.Pow(1 + accFactor, Math.Max(0, lv - 1));
    }

    // What levels 1..lv cost together.
    public static double GetTotalCost(double baseValue, int lv, double accFactor)
    {
        double total = 0;
        for (int i = 1; i <= lv; i++)
        {
            total += IncreaseValue(baseValue, i, accFactor);
        }
        return total;
    }

    // An equipment attribute at level lv: higher qualities gain more per level.
    public static double GetPropIncreaseValue(GameTypes.QualityType quality, string attributeName, double value, int lv)
    {
        return value * (1 + Math.Max(0, lv - 1) * (0.05 + 0.01 * (int)quality));
    }

    // The equipment's description now and, if the exp added reaches a higher level, at that level.
    public static StringBuilder GetAllEquipDes(EquipData equip, int addExp)
    {
        var sb = new StringBuilder();
        var prop = equip.GetProp();
        sb.AppendLine(equip.GetSkillDes());
        if (addExp > 0 && prop.propfuc == GameTypes.PropFuc.技能)
        {
            int level = prop.GetCurrentLevel(equip.Exp + addExp, out _, out _);
            if (level > equip.Lv)
            {
                sb.AppendLine(SkillGroupConfig.GetConfig(prop.skillname).GetSkillDes(level));
            }
        }
        return sb;
    }

    // True (and says so) when the forge's product is a stackable prop the player already holds
    // at its maximum amount.
    public bool CompareForge(GameDataMgr.ForgeCheckResult result)
    {
        var prop = ConfigInfo.GetProp(result.pcId);
        if (prop == null || !prop.canCombine || FacadeMgr.gameData.GetPropAmount(prop.Id) < prop.maxAmount)
        {
            return false;
        }
        FacadeMgr.uiMgr.ShowPopMessage(prop.ShowName + Localization.Get(90069));
        return true;
    }

    // Hovering the object shows the job's name.
    public void SetJobTip(GameObject go, GameTypes.JobType job)
    {
        var listener = EventListener.Get(go);
        listener.onEnter = eve => FacadeMgr.uiMgr.ShowContentTip(GameTypes.GetJobName(job), eve.position);
        listener.onExit = eve => FacadeMgr.uiMgr.CloseContentTip();
    }

    // Whether the running battle hides the goddess and prop wheels: outside a battle, and in the
    // battle kinds that show no player HUD.
    public static bool GetCurrentBattleCantShow()
    {
        if (!MonoSingleton<SimBattle>.HasInstance)
        {
            return true;
        }
        switch (MonoSingleton<SimBattle>.Instance.BattleSceneType)
        {
            case BattleSceneType.Battle:
            case BattleSceneType.Defend:
            case BattleSceneType.RoundBattle:
            case BattleSceneType.TrapDefend:
            case BattleSceneType.Trap:
                return false;
            default:
                return true;
        }
    }

    #endregion

    #region Colours and effects

    // Light-like mixing (channels added, capped at 1) when additive, else the average.
    public static Color BlendColors(List<Color> colors, bool additive)
    {
        if (colors == null || colors.Count == 0)
        {
            return Color.black;
        }
        float r = colors.Sum(c => c.r), g = colors.Sum(c => c.g), b = colors.Sum(c => c.b);
        if (additive)
        {
            return new Color(Mathf.Clamp01(r), Mathf.Clamp01(g), Mathf.Clamp01(b));
        }
        return new Color(r / colors.Count, g / colors.Count, b / colors.Count);
    }

    public static bool CompareColorInRange(Color a, Color b, float distance)
    {
        float dr = a.r - b.r, dg = a.g - b.g, db = a.b - b.b;
        return Math.Sqrt(dr * dr + dg * dg + db * db) <= distance;
    }

    // Tints the material red for duration seconds, then gives it back its shader and colour.
    public static void BeHitEffect(GameObject go, Material mat, Shader shader, Texture texture, float duration)
    {
        if (!flashing.ContainsKey(mat))
        {
            flashing[mat] = mat.color;
        }
        mat.color = Color.red;
        Instance.WaitForSecond(duration, () =>
        {
            if (flashing.TryGetValue(mat, out var original))
            {
                flashing.Remove(mat);
                mat.shader = shader;
                mat.color = original;
            }
        }).AddTo(go);
    }

    #endregion

    #region Space

    public static bool IsLayerInLayerMask(int layer, LayerMask mask)
    {
        return (mask.value & (1 << layer)) != 0;
    }

    public static void SetLayerWithChildren(GameObject go, int layer)
    {
        if (go == null)
        {
            return;
        }
        go.layer = layer;
        foreach (Transform child in go.transform)
        {
            SetLayerWithChildren(child.gameObject, layer);
        }
    }

    public static Collider[] SphereRayCheck(GameObject finder, int layer, float radius)
    {
        return Physics.OverlapSphere(finder.transform.position, radius, 1 << layer);
    }

    // The point of the target's collider nearest to from (at heightRatio of its height when one
    // is given); the target's position when it has no collider.
    public static Vector3 GetBoundByTarget(Transform from, Transform target, float heightRatio = -1f)
    {
        var collider = target.GetComponent<Collider>();
        if (collider == null)
        {
            return target.position;
        }
        var point = collider.ClosestPoint(from.position);
        if (heightRatio >= 0f)
        {
            var bounds = collider.bounds;
            point.y = bounds.center.y - bounds.extents.y + bounds.extents.y * 2f * heightRatio;
        }
        return point;
    }

    public static Vector3 GetGroundPos(Vector3 pos)
    {
        return Physics.Raycast(pos + Vector3.up * 100f, Vector3.down, out RaycastHit hit, 200f, GroundMask) ? hit.point : pos;
    }

    public static Vector3 GetRandomPosInArea(Collider area)
    {
        var b = area.bounds;
        return new Vector3(Random.Range(b.center.x - b.extents.x, b.center.x + b.extents.x), b.center.y - b.extents.y,
            Random.Range(b.center.z - b.extents.z, b.center.z + b.extents.z));
    }

    // The ground under the middle of the screen (the plane y = 0 when no ground is hit).
    public static Vector3 GetScreenCenterPointOnGround()
    {
        var cam = Camera.main;
        if (cam == null)
        {
            return Vector3.zero;
        }
        var ray = cam.ScreenPointToRay(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f));
        if (Physics.Raycast(ray, out RaycastHit hit, float.PositiveInfinity, GroundMask))
        {
            return hit.point;
        }
        return OnPlane(ray, 0f, out var point) ? point : new Vector3(cam.transform.position.x, 0f, cam.transform.position.z);
    }

    // What the mouse points at within mask (a hit without collider when nothing).
    public static RaycastHit ScreenPointToRay(int mask)
    {
        var cam = Camera.main;
        RaycastHit hit = default;
        if (cam != null)
        {
            Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit, float.PositiveInfinity, mask);
        }
        return hit;
    }

    public bool GetMousePosOnBoard(out RaycastHit hit, int mask)
    {
        hit = ScreenPointToRay(mask);
        return hit.collider != null;
    }

    // The flat direction from self to where the mouse points (self's forward when it points nowhere).
    public Vector3 GetMouseDir(Transform self, int mask)
    {
        var hit = ScreenPointToRay(mask);
        Vector3 point = self.position + self.forward;
        var cam = Camera.main;
        if (hit.collider != null)
        {
            point = hit.point;
        }
        else if (cam != null && OnPlane(cam.ScreenPointToRay(Input.mousePosition), self.position.y, out var onPlane))
        {
            point = onPlane;
        }
        var dir = point - self.position;
        dir.y = 0f;
        return dir.sqrMagnitude > 1e-6f ? dir.normalized : self.forward;
    }

    // A flat direction away from the colliders of mask within radius (away from self's forward
    // when there are none), turned by up to half of angle either way.
    public Vector3 GetReverseDir(Transform self, float radius, float angle, int mask)
    {
        Vector3 away = Vector3.zero;
        foreach (var collider in Physics.OverlapSphere(self.position, radius, mask))
        {
            away += self.position - collider.transform.position;
        }
        away.y = 0f;
        if (away.sqrMagnitude < 1e-6f)
        {
            away = -self.forward;
            away.y = 0f;
        }
        return Quaternion.Euler(0f, Random.Range(-angle, angle) * 0.5f, 0f) * away.normalized;
    }

    // Where a push towards target stops: short of the first obstacle on the way.
    public static Vector3 DoRigMove(Rigidbody rig, Vector3 target)
    {
        var from = rig.position;
        var move = target - from;
        float distance = move.magnitude;
        if (distance > 1e-4f && Physics.Raycast(from, move / distance, out RaycastHit hit, distance, ObstacleMask))
        {
            return from + move / distance * Mathf.Max(0f, Vector3.Distance(from, hit.point) - 0.5f);
        }
        return target;
    }

    // Moves target to pos at once (through its navigation agent when it is a battle unit).
    public static void DoWrap(GameObject target, Transform pos)
    {
        var cbc = target.GetComponent<CharacterBattleCtrl>();
        if (cbc != null)
        {
            cbc.DoWarp(pos.position);
        }
        target.transform.position = pos.position;
    }

    // A point one unit from target on the side the last press came from.
    public static Vector3 RoundPos(Vector3 lastPress, Vector3 target)
    {
        var side = lastPress - target;
        side.y = 0f;
        return side.sqrMagnitude < 1e-6f ? target : target + side.normalized;
    }

    static bool OnPlane(Ray ray, float y, out Vector3 point)
    {
        point = Vector3.zero;
        if (Mathf.Abs(ray.direction.y) < 1e-6f)
        {
            return false;
        }
        float t = (y - ray.origin.y) / ray.direction.y;
        if (t < 0f)
        {
            return false;
        }
        point = ray.origin + ray.direction * t;
        return true;
    }

    // The first folder named folderName at any depth under folder.
    public static bool SearchForSpritesSubfolder(string folder, string folderName, out string path)
    {
        path = Directory.Exists(folder)
            ? Directory.GetDirectories(folder, folderName, SearchOption.AllDirectories).FirstOrDefault()
            : null;
        return path != null;
    }

    #endregion
}
