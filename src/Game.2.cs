/// <summary>
/// Loads card prefabs from Resources, places card and guide objects on the board, keeps play
/// progress in PlayerPrefs, and runs the title screen. ResourceManager caches game and guide prefab
/// lists for each board layout, picks the layout through PREFAB_MODE_MAPPER, and creates cards
/// either at random unique positions or from a saved ObjectData. Storage reads every mode's
/// GameData when it is constructed, keeps one active GameData and its newest PlayData, and writes
/// them back under keys that include the mode and record index before calling PlayerPrefs.Save.
/// TitleController preloads the prefab caches in a coroutine. On a button press it sets the mode,
/// activates that mode's stored data and loads the play scene.
/// </summary>
internal class ResourceManager {
    private const int PREFAB_MODE_COUNT = 2;
    /// <summary>
    /// One flag per board position. InitialRandomUnique resets the flags and RandomUnique sets
    /// them, so no position is handed out twice in one deal.
    /// </summary>
    private bool[] _Duplicate;
    /// <summary>
    /// Cached game prefabs for each layout slot. An empty list means the slot has not been loaded
    /// yet, and both LoadGamePrefab and GetLoadedGamePrefab rely on that.
    /// </summary>
    private System.Collections.Generic.List<UnityEngine.GameObject>[] _PrefabGameLoaded = new System.Collections.Generic.List<UnityEngine.GameObject>[PREFAB_MODE_COUNT];
    /// <summary>
    /// Guide prefab cache, following the same rule per slot: an empty list means not loaded.
    /// </summary>
    private System.Collections.Generic.List<UnityEngine.GameObject>[] _PrefabGuideLoaded = new System.Collections.Generic.List<UnityEngine.GameObject>[PREFAB_MODE_COUNT];

    public ResourceManager() {
        // The cache lists must exist before any Load or GetLoaded call, because those methods
        // index them without a null check.
        this.InitialCard();
    }

    private static string[] PREFAB_MODE_PREFIX = new string[] { "3x3_", "4x4_" };
    /// <summary>
    /// Maps a game mode to a layout slot. Modes 0 and 2 use slot 0 with the 3x3_ prefix, and modes
    /// 1 and 3 use slot 1 with 4x4_. A mode outside 0 to 3 throws IndexOutOfRangeException.
    /// </summary>
    private static int[] PREFAB_MODE_MAPPER = new int[] { 0, 1, 0, 1 };
    private static string PREFAB_GAME_PREFIX = "Game/";
    /// <summary>
    /// Guide prefabs sit under Game/Guide/, so guide card 5 of slot 1 loads from Game/Guide/4x4_5.
    /// </summary>
    private static string PREFAB_GUIDE_PREFIX = PREFAB_GAME_PREFIX + "Guide/";

    private void InitialCard() {
        for (int i = 0; i < PREFAB_MODE_COUNT; i++) {
            this._PrefabGameLoaded[i] = new System.Collections.Generic.List<UnityEngine.GameObject>();
            this._PrefabGuideLoaded[i] = new System.Collections.Generic.List<UnityEngine.GameObject>();
        }
    }

    /// <summary>
    /// Returns a new list holding the first cards.Count + reduction cached prefabs, so a negative
    /// reduction trims cards from the end. With 8 cached prefabs and a reduction of -2 it returns
    /// prefabs 0 to 5. The cached list itself is not altered.
    /// </summary>
    private System.Collections.Generic.List<UnityEngine.GameObject> GetGamePrefab(int mode, int reduction) {
        System.Collections.Generic.List<UnityEngine.GameObject> cards = this.LoadGamePrefab(mode);
        int count = cards.Count + reduction;
        System.Collections.Generic.List<UnityEngine.GameObject> datas = new System.Collections.Generic.List<UnityEngine.GameObject>();
        for (int i = 0; i < count; i++) {
            datas.Add(cards[i]);
        }
        return datas;
    }

    /// <summary>
    /// Applies the same trimming as GetGamePrefab to the guide cache.
    /// </summary>
    private System.Collections.Generic.List<UnityEngine.GameObject> GetGuidePrefab(int mode, int reduction) {
        System.Collections.Generic.List<UnityEngine.GameObject> cards = this.LoadGuidePrefab(mode);
        int count = cards.Count + reduction;
        System.Collections.Generic.List<UnityEngine.GameObject> datas = new System.Collections.Generic.List<UnityEngine.GameObject>();
        for (int i = 0; i < count; i++) {
            datas.Add(cards[i]);
        }
        return datas;
    }

    /// <summary>
    /// Fills the slot's cache on first use, then returns the cached list itself, so every caller
    /// shares that list. Prefabs are numbered from 1: when GetXYCount(mode) is 9, the loop loads
    /// Game/3x3_1 to Game/3x3_8, giving eight entries, one fewer than the position count. A missing
    /// resource adds a null entry.
    /// </summary>
    public System.Collections.Generic.List<UnityEngine.GameObject> LoadGamePrefab(int mode) {
        int m = ResourceManager.PREFAB_MODE_MAPPER[mode];
        System.Collections.Generic.List<UnityEngine.GameObject> loaded = this._PrefabGameLoaded[m];
        // A non-empty list counts as loaded, so the mode's count is only looked up the first time
        // the slot is loaded.
        if (loaded.Count > 0) {
            return loaded;
        }
        int count = Game.GetInstance().GetXYCount(mode);
        for (int c = 1; c < count; c++) {
            UnityEngine.GameObject prefab = UnityEngine.Resources.Load(ResourceManager.PREFAB_GAME_PREFIX + ResourceManager.PREFAB_MODE_PREFIX[m] + c.ToString(), typeof(UnityEngine.GameObject)) as UnityEngine.GameObject;
            loaded.Add(prefab);
        }
        return loaded;
    }

    /// <summary>
    /// Guide version of LoadGamePrefab, with the same caching and numbering, reading from
    /// Game/Guide/.
    /// </summary>
    public System.Collections.Generic.List<UnityEngine.GameObject> LoadGuidePrefab(int mode) {
        int m = ResourceManager.PREFAB_MODE_MAPPER[mode];
        System.Collections.Generic.List<UnityEngine.GameObject> loaded = this._PrefabGuideLoaded[m];
        if (loaded.Count > 0) {
            return loaded;
        }
        int count = Game.GetInstance().GetXYCount(mode);
        for (int c = 1; c < count; c++) {
            UnityEngine.GameObject prefab = UnityEngine.Resources.Load(ResourceManager.PREFAB_GUIDE_PREFIX + ResourceManager.PREFAB_MODE_PREFIX[m] + c.ToString(), typeof(UnityEngine.GameObject)) as UnityEngine.GameObject;
            loaded.Add(prefab);
        }
        return loaded;
    }

    /// <summary>
    /// Reports whether this mode's slot is already cached, without loading anything.
    /// TitleController uses it to skip loads.
    /// </summary>
    public bool GetLoadedGamePrefab(int mode) {
        int m = ResourceManager.PREFAB_MODE_MAPPER[mode];
        System.Collections.Generic.List<UnityEngine.GameObject> loaded = this._PrefabGameLoaded[m];
        if (loaded.Count > 0) {
            return true;
        }
        return false;
    }

    public bool GetLoadedGuidePrefab(int mode) {
        int m = ResourceManager.PREFAB_MODE_MAPPER[mode];
        System.Collections.Generic.List<UnityEngine.GameObject> loaded = this._PrefabGuideLoaded[m];
        if (loaded.Count > 0) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Resets the used-position flags for a new random deal. The array length comes from the
    /// current mode's position count, GetXYCount().
    /// </summary>
    private void InitialRandomUnique() {
        int count = Game.GetInstance().GetXYCount();
        this._Duplicate = new bool[count];
        for (int i = 0; i < count; i++) {
            this._Duplicate[i] = false;
        }
    }

    /// <summary>
    /// Rejection sampling: draws random positions until an unused one appears, marks it and returns
    /// it. Range with int bounds excludes count, so results run from 0 to count-1. Call it at most
    /// count times after each InitialRandomUnique, because once every flag is set the loop has no
    /// exit.
    /// </summary>
    private int RandomUnique() {
        int count = Game.GetInstance().GetXYCount();
        int index = 0;
        while (true) {
            index = UnityEngine.Random.Range(0, count);
            if (!this._Duplicate[index]) {
                this._Duplicate[index] = true;
                break;
            }
        }
        return index;
    }

    /// <summary>
    /// Builds the card objects for the current mode. With no ObjectData, card i goes to a fresh
    /// random position. Otherwise card and position ids are taken in pairs from the saved data.
    /// Guide objects are created first. The returned array is indexed by card id rather than loop
    /// order, and PlayData.SetTableData reads it back into card and position ids.
    /// </summary>
    public UnityEngine.GameObject[] InstantiateGameObject(ud.ObjectData od = null) {
        InstantiateGuideObject();
        // Only a random deal needs the flags reset, because a restored layout never calls
        // RandomUnique.
        if (od == null) {
            this.InitialRandomUnique();
        }
        Game game = Game.GetInstance();
        // Saved data must hold at least as many entries as this trimmed list, since entry i is
        // read for each card.
        System.Collections.Generic.List<UnityEngine.GameObject> cardGos = this.GetGamePrefab(game.GetMode(), game.GetReductionCard());
        int   count = cardGos.Count;
        UnityEngine.GameObject[] objs = new UnityEngine.GameObject[count];
        for (int i = 0; i < count; i++) {
            int fixedCardID = (od != null) ? od.CardId[i] : i;
            int cardPositionID = (od != null) ? od.PositionId[i] : this.RandomUnique();
            int x = Helper.GetXFromID(cardPositionID);
            int y = Helper.GetYFromID(cardPositionID);
            UnityEngine.Vector3 pos = Helper.GetCardWorldPosition(x, y);
            // The prefab is picked by card id, so every saved CardId must fall within the trimmed
            // list.
            UnityEngine.GameObject obj = UnityEngine.Object.Instantiate(cardGos[fixedCardID], pos, UnityEngine.Quaternion.identity) as UnityEngine.GameObject;
            UnityEngine.BoxCollider2D col = obj.AddComponent<UnityEngine.BoxCollider2D>();
            // Dividing the world bounds by the local scale gives the collider size in the object's
            // own units. A sprite 2 units wide at scale 0.5 is 1 unit wide in the world, so the
            // collider gets width 2, which scales back to 1.
            col.size = new UnityEngine.Vector2(obj.renderer.bounds.size.x / obj.transform.localScale.x, obj.renderer.bounds.size.y / obj.transform.localScale.y);
            // CardID, X and Y are the values SetDataArray later turns back into saved card and
            // position ids.
            CardBehaviour beh = obj.AddComponent<CardBehaviour>();
            beh.CardID = fixedCardID;
            beh.X = x;
            beh.Y = y;
            objs[fixedCardID] = obj;
        }
        return objs;
    }

    /// <summary>
    /// Places one guide object per trimmed guide prefab, at positions 0, 1, 2 and so on in order,
    /// passing an extra 0.1f to GetCardWorldPosition. The created objects are neither returned nor
    /// kept here.
    /// </summary>
    public void InstantiateGuideObject() {
        Game game = Game.GetInstance();
        System.Collections.Generic.List<UnityEngine.GameObject> cardGos = this.GetGuidePrefab(game.GetMode(), game.GetReductionCard());
        int count = cardGos.Count;
        for (int i = 0; i < count; i++) {
            int x = Helper.GetXFromID(i);
            int y = Helper.GetYFromID(i);
            UnityEngine.Vector3 pos = Helper.GetCardWorldPosition(x, y, 0.1f);
            UnityEngine.Object.Instantiate(cardGos[i], pos, UnityEngine.Quaternion.identity);
        }
    }
}

/// <summary>
/// Saves each mode's progress under PlayerPrefs keys and tracks which mode and which play record
/// are active.
/// </summary>
internal class Storage {
    private const string KEY_VERSION = "SDV1_";
    /// <summary>
    /// Holds the last active mode. It reads as Game.MODE_NONE when absent, and the constructor
    /// ignores values outside 0 to MODE_COUNT-1.
    /// </summary>
    private const string KEY_ACTIVEMODE = "SDV1_AM";

    /// <summary>
    /// One play record: move and undo counts plus the starting and current card layouts. Every
    /// setter raises a dirty flag, which GameData.Write checks before saving.
    /// </summary>
    public class PlayData {
        public PlayData(int index) {
            this.Clear(index);
        }

        private void Clear(int index) {
            this._Index = index;
            this._Dirty = false;
            this._MoveCount = 0;
            this._UndoCount = 0;
            this._TableData = null;
            this._StartData = null;
        }

        /// <summary>
        /// The record's position in its mode's list, which also forms part of its storage keys. It
        /// is set only at construction.
        /// </summary>
        public int Index {
            get { return this._Index; }
        }

        public bool Dirty {
            get { return this._Dirty; }
            set { this._Dirty = value; }
        }

        public int MoveCount {
            get { return this._MoveCount; }
            set { this._MoveCount = value; this._Dirty = true; }
        }

        public int UndoCount {
            get { return this._UndoCount; }
            set { this._UndoCount = value; this._Dirty = true; }
        }

        public ud.ObjectData TableData {
            get { return this._TableData; }
            set { this._TableData = value; this._Dirty = true; }
        }

        /// <summary>
        /// Replaces TableData with a new ObjectData built from the live card objects and marks the
        /// record dirty.
        /// </summary>
        public void SetTableData(UnityEngine.GameObject[] objs) {
            this._TableData = this.SetDataArray(objs);
            this._Dirty = true;
        }

        public ud.ObjectData StartData {
            get { return this._StartData; }
            set { this._StartData = value; this._Dirty = true; }
        }

        /// <summary>
        /// Collects one pair of card id and position id for each non-null object carrying a
        /// CardBehaviour, in array order. Objects that are null or lack the component are skipped,
        /// so the result can be shorter than the array.
        /// </summary>
        private ud.ObjectData SetDataArray(UnityEngine.GameObject[] objs) {
            ud.ObjectData objData = new ud.ObjectData();
            for (int i = 0; i < objs.Length; i++) {
                UnityEngine.GameObject obj = objs[i];
                if (obj != null) {
                    CardBehaviour beh = obj.GetComponent<CardBehaviour>();
                    if (beh != null) {
                        objData.Append(beh.CardID, Helper.GetIDFromXY(beh.X, beh.Y));
                    }
                }
            }
            return objData;
        }

        private int _Index;
        private bool _Dirty;
        private int _MoveCount;
        private int _UndoCount;
        private ud.ObjectData _TableData;
        private ud.ObjectData _StartData;
    }

    /// <summary>
    /// All stored data for one mode: the solved count and the ordered list of play records, saved
    /// under keys that include the mode number.
    /// </summary>
    public class GameData {
        private const string KEY_SOLVED_COUNT = "SDV1_SC_";
        private const string KEY_PLAYDATA_COUNT = "SDV1_PDC_";
        private const string KEY_MOVE_COUNT = "SDV1_MC_";
        private const string KEY_UNDO_COUNT = "SDV1_UC_";
        private const string KEY_TABLE_SIZE = "SDV1_TS_";
        private const string KEY_TABLE_DATA = "SDV1_TD_";
        private const string KEY_START_SIZE = "SDV1_SS_";
        private const string KEY_START_DATA = "SDV1_SD_";

        public GameData(int mode) {
            this.Clear(mode);
        }

        public int Mode {
            get { return this._Mode; }
            set { this._Mode = value; }
        }

        public int SolvedCount {
            get { return this._SolvedCount; }
            set { this._SolvedCount = value; }
        }

        public System.Collections.Generic.List<PlayData> PlayData {
            get { return this._PlayData; }
        }

        private void Clear(int mode) {
            this._Mode = mode;
            this._SolvedCount = 0;
            this._PlayData = new System.Collections.Generic.List<PlayData>();
        }

        /// <summary>
        /// Builds a key for one mode. KEY_SOLVED_COUNT for mode 2 becomes SDV1_SC_2_.
        /// </summary>
        private string MakeKeyMode(string key) {
            return key + this._Mode + "_";
        }

        /// <summary>
        /// Builds a key for one record. KEY_MOVE_COUNT for mode 2 and index 0 becomes SDV1_MC_2_0.
        /// </summary>
        private string MakeKeyModeIndex(string key, int index) {
            return key + this._Mode + "_" + index;
        }

        /// <summary>
        /// Reads a layout stored as a size key plus one card key and one position key per entry,
        /// such as kd_CI_0 and kd_PI_0. A missing size gives an empty ObjectData, and a missing
        /// entry is appended as -1.
        /// </summary>
        private ud.ObjectData ReadObjectData(string ks, string kd) {
            int size = UnityEngine.PlayerPrefs.GetInt(ks, 0);
            ud.ObjectData objData = new ud.ObjectData();
            for (int i = 0; i < size; i++) {
                int cardId = UnityEngine.PlayerPrefs.GetInt(kd + "_CI_" + i, -1);
                int positionId = UnityEngine.PlayerPrefs.GetInt(kd + "_PI_" + i, -1);
                objData.Append(cardId, positionId);
            }
            return objData;
        }

        /// <summary>
        /// Writes the size and then each pair. Entries past a smaller new size stay in PlayerPrefs,
        /// but ReadObjectData stops at the stored size and never reads them.
        /// </summary>
        private void WriteObjectData(string ks, string kd, ud.ObjectData od) {
            UnityEngine.PlayerPrefs.SetInt(ks, od.Size);
            for (int i = 0; i < od.Size; i++) {
                UnityEngine.PlayerPrefs.SetInt(kd + "_CI_" + i, od.CardId[i]);
                UnityEngine.PlayerPrefs.SetInt(kd + "_PI_" + i, od.PositionId[i]);
            }
        }

        /// <summary>
        /// Each setter below sets Dirty again, so a freshly read record ends up dirty and the next
        /// Write saves it back.
        /// </summary>
        private PlayData ReadPlayData(int index) {
            PlayData pd = new PlayData(index);
            pd.Dirty = false;
            pd.MoveCount = UnityEngine.PlayerPrefs.GetInt(this.MakeKeyModeIndex(KEY_MOVE_COUNT, index), 0);
            pd.UndoCount = UnityEngine.PlayerPrefs.GetInt(this.MakeKeyModeIndex(KEY_UNDO_COUNT, index), 0);
            pd.StartData = this.ReadObjectData(this.MakeKeyModeIndex(KEY_START_SIZE, index), this.MakeKeyModeIndex(KEY_START_DATA, index));
            pd.TableData = this.ReadObjectData(this.MakeKeyModeIndex(KEY_TABLE_SIZE, index), this.MakeKeyModeIndex(KEY_TABLE_DATA, index));
            return pd;
        }

        /// <summary>
        /// Saves the record only when it is dirty, clearing the flag first. The keys use the index
        /// argument, not pd.Index.
        /// </summary>
        public void WritePlayData(int index, PlayData pd) {
            if (pd.Dirty) {
                pd.Dirty = false;
                UnityEngine.PlayerPrefs.SetInt(this.MakeKeyModeIndex(KEY_MOVE_COUNT, index), pd.MoveCount);
                UnityEngine.PlayerPrefs.SetInt(this.MakeKeyModeIndex(KEY_UNDO_COUNT, index), pd.UndoCount);
                this.WriteObjectData(this.MakeKeyModeIndex(KEY_START_SIZE, index), this.MakeKeyModeIndex(KEY_START_DATA, index), pd.StartData);
                this.WriteObjectData(this.MakeKeyModeIndex(KEY_TABLE_SIZE, index), this.MakeKeyModeIndex(KEY_TABLE_DATA, index), pd.TableData);
            }
        }

        /// <summary>
        /// Saves the mode's solved count and record count, then this record under its own Index. It
        /// writes whether or not the record is dirty and leaves the flag as it was.
        /// </summary>
        public void WritePlayData(PlayData pd) {
            this.WriteGameData();
            UnityEngine.PlayerPrefs.SetInt(this.MakeKeyModeIndex(KEY_MOVE_COUNT, pd.Index), pd.MoveCount);
            UnityEngine.PlayerPrefs.SetInt(this.MakeKeyModeIndex(KEY_UNDO_COUNT, pd.Index), pd.UndoCount);
            this.WriteObjectData(this.MakeKeyModeIndex(KEY_START_SIZE, pd.Index), this.MakeKeyModeIndex(KEY_START_DATA, pd.Index), pd.StartData);
            this.WriteObjectData(this.MakeKeyModeIndex(KEY_TABLE_SIZE, pd.Index), this.MakeKeyModeIndex(KEY_TABLE_DATA, pd.Index), pd.TableData);
        }

        /// <summary>
        /// Appends to the current list, so it expects the empty list left by Clear.
        /// </summary>
        public void Read() {
            this._SolvedCount = UnityEngine.PlayerPrefs.GetInt(this.MakeKeyMode(KEY_SOLVED_COUNT), 0);
            int count = UnityEngine.PlayerPrefs.GetInt(this.MakeKeyMode(KEY_PLAYDATA_COUNT), 0);
            for (int i = 0; i < count; i++) {
                this._PlayData.Add(this.ReadPlayData(i));
            }
        }

        /// <summary>
        /// Writes the record count, so Read later loads exactly that many records, starting from
        /// index 0.
        /// </summary>
        private void WriteGameData() {
            UnityEngine.PlayerPrefs.SetInt(this.MakeKeyMode(KEY_SOLVED_COUNT), this._SolvedCount);
            UnityEngine.PlayerPrefs.SetInt(this.MakeKeyMode(KEY_PLAYDATA_COUNT), this._PlayData.Count);
        }
        /// <summary>
        /// Writes the values for the whole mode, then each dirty record by its position in the
        /// list. It does not call PlayerPrefs.Save.
        /// </summary>
        public void Write() {
            WriteGameData();
            for (int i = 0; i < this._PlayData.Count; i++) {
                WritePlayData(i, this._PlayData[i]);
            }
        }

        private int _Mode;
        private int _SolvedCount;
        private System.Collections.Generic.List<PlayData> _PlayData;
    }

    /// <summary>
    /// Loads every mode up front and restores the last active mode when it is in range, which also
    /// selects that mode's newest record.
    /// </summary>
    public Storage() {
        this._ActiveMode = UnityEngine.PlayerPrefs.GetInt(KEY_ACTIVEMODE, Game.MODE_NONE);
        for (int i = 0; i < Game.MODE_COUNT; i++) {
            this._Data[i] = new GameData(i);
            this._Data[i].Read();
        }
        if (this._ActiveMode >= 0 && this._ActiveMode < Game.MODE_COUNT) {
            this.SetActiveGameData(this._ActiveMode);
        }
    }

    public int SolvedCountAll {
        get {
            int count = 0;
            for (int i = 0; i < Game.MODE_COUNT; i++) {
                count += this._Data[i].SolvedCount;
            }
            return count;
        }
    }

    public GameData GetGameData(int mode) {
        return this._Data[mode];
    }

    public GameData ActiveGameData {
        get {
            return this._ActiveGameData;
        }
    }

    /// <summary>
    /// Switching mode also selects that mode's newest play record, or no record if the list is
    /// empty.
    /// </summary>
    public GameData SetActiveGameData(int mode) {
        this._ActiveMode = mode;
        this._ActiveGameData = this.GetGameData(mode);
        this.SetActivePlayData();
        return this._ActiveGameData;
    }

    /// <summary>
    /// Selects the record at idx, or clears the selection when idx is out of range, such as -1 for
    /// an empty list.
    /// </summary>
    private PlayData SetActivePlayData(int idx) {
        this._ActivePlayData = null;
        System.Collections.Generic.List<PlayData> lpd = this._ActiveGameData.PlayData;
        int count = lpd.Count;
        if (idx >= 0 && idx < count) {
            this._ActivePlayData = lpd[idx];
        }
        return this._ActivePlayData;
    }

    /// <summary>
    /// Selects the last record. It needs an active GameData, or it throws a NullReferenceException.
    /// </summary>
    public PlayData SetActivePlayData() {
        return this.SetActivePlayData(this._ActiveGameData.PlayData.Count - 1);
    }

    public PlayData ActivePlayData {
        get {
            return this._ActivePlayData;
        }
    }

    /// <summary>
    /// Needs an active GameData, since it reaches through _ActiveGameData without a check.
    /// </summary>
    public int ActiveSolvedCount {
        get {
            return this._ActiveGameData.SolvedCount;
        }
        set {
            this._ActiveGameData.SolvedCount = value;
        }
    }
    
    /// <summary>
    /// Returns 0 when no record is active, and the start and table data getters below return null
    /// in that case.
    /// </summary>
    public int ActiveMoveCount {
        get {
            PlayData pd = this.ActivePlayData;
            if (pd != null) {
                return pd.MoveCount;
            }
            return 0;
        }
    }

    public int ActiveUndoCount {
        get {
            PlayData pd = this.ActivePlayData;
            if (pd != null) {
                return pd.UndoCount;
            }
            return 0;
        }
    }

    public ud.ObjectData ActiveStartData {
        get {
            PlayData pd = this.ActivePlayData;
            if (pd != null) {
                return pd.StartData;
            }
            return null;
        }
    }

    public ud.ObjectData ActiveTableData {
        get {
            PlayData pd = this.ActivePlayData;
            if (pd != null) {
                return pd.TableData;
            }
            return null;
        }
    }

    public System.Collections.Generic.List<PlayData> ActivePlayDataList {
        get {
            return this._ActiveGameData.PlayData;
        }
    }

    public void ActiveGameDataWrite() {
        this._ActiveGameData.Write();
    }
    
    /// <summary>
    /// Appends a new record numbered by the current list length and activates it. StartData and
    /// TableData refer to the same ObjectData instance until SetTableData replaces TableData.
    /// </summary>
    public void CreateAndActivePlayData(ud.ObjectData od) {
        PlayData pd = new PlayData(this.ActivePlayDataList.Count);
        pd.MoveCount = 0;
        pd.UndoCount = 0;
        pd.StartData = od;
        pd.TableData = od;
        this.ActivePlayDataList.Add(pd);
        this.SetActivePlayData();
    }


    /// <summary>
    /// Updates the counts and layout of the active record in memory only. Nothing is written until
    /// one of the Write methods runs.
    /// </summary>
    public void UpdateActivePlayData(int mc, int uc, UnityEngine.GameObject[] objs) {
        PlayData pd = this.ActivePlayData;
        if (pd != null) {
            pd.MoveCount = mc;
            pd.UndoCount = uc;
            pd.SetTableData(objs);
        }
    }

    /// <summary>
    /// Saves the active mode and every mode's data, then flushes with PlayerPrefs.Save.
    /// </summary>
    public void Write() {
        UnityEngine.PlayerPrefs.SetInt(KEY_ACTIVEMODE, this._ActiveMode);
        for (int i = 0; i < Game.MODE_COUNT; i++) {
            GameData gd = this._Data[i];
            if (gd != null) {
                gd.Write();
            }
        }
        UnityEngine.PlayerPrefs.Save();
    }

    /// <summary>
    /// Saves only the active mode's data, and does nothing when no mode has been activated.
    /// </summary>
    public void WriteActiveGameData() {
        if (this.ActiveGameData != null) {
            UnityEngine.PlayerPrefs.SetInt(KEY_ACTIVEMODE, this._ActiveMode);
            this.ActiveGameData.Write();
            UnityEngine.PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Saves only the active record, rewriting it every time, and flushes only when a record is
    /// active.
    /// </summary>
    public void WriteActivePlayData() {
        if (this.ActiveGameData != null) {
            UnityEngine.PlayerPrefs.SetInt(KEY_ACTIVEMODE, this._ActiveMode);
            PlayData pd = this.ActivePlayData;
            if (pd != null) {
                this.ActiveGameData.WritePlayData(pd);
                UnityEngine.PlayerPrefs.Save();
            }
        }
    }

    public int ActiveMode {
        get { return this._ActiveMode; }
    }

    /// <summary>
    /// Clears only the stored mode number. The active GameData and PlayData references stay set,
    /// and the cleared value is saved on the next Write.
    /// </summary>
    public void ClearActiveMode() {
        this._ActiveMode = Game.MODE_NONE;
    }

    private int _ActiveMode;
    private GameData _ActiveGameData;
    private PlayData _ActivePlayData;
    private GameData[] _Data = new GameData[Game.MODE_COUNT];
}

/// <summary>
/// Title screen: wires up the mode buttons, preloads prefabs, shows the quit dialog and starts play
/// in the chosen mode.
/// </summary>
public class TitleController : UnityEngine.MonoBehaviour {
    private const int BUTTON_BEGINNER = 0;
    private const int BUTTON_EASY = 1;
    private const int BUTTON_NORMAL = 2;
    private const int BUTTON_HARD = 3;
    private const int BUTTON_CHALLENGE = 4;
    private const int BUTTON_COUNT = 5;

    void Awake() {
        RalmeBex.Utils.ApplicationInitialize();
        this._Buttons[BUTTON_BEGINNER] = RalmeBex.Utils.AddButtonListener("Beginner", OnButtonBeginner);
        this._Buttons[BUTTON_EASY] = RalmeBex.Utils.AddButtonListener("Easy", OnButtonEasy);
        this._Buttons[BUTTON_NORMAL] = RalmeBex.Utils.AddButtonListener("Normal", OnButtonNormal);
        this._Buttons[BUTTON_HARD] = RalmeBex.Utils.AddButtonListener("Hard", OnButtonHard);
        this._Buttons[BUTTON_CHALLENGE] = RalmeBex.Utils.AddButtonListener("Challenge", OnButtonChallenge);
        // The Challenge button, which restarts in the stored active mode, starts out disabled.
        this._Buttons[BUTTON_CHALLENGE].Enable = false;
    }

    // Use this for initialization
    protected void Start() {
        // Preloading runs as a coroutine, so the dialog is shown without waiting for it.
        base.StartCoroutine(LoadResource());
        RalmeBex.DialogBehaviour d = Game.GetInstance().GetDialog();
        d.ShowDialog(Config.DEF_TEXT_QUIT, true, true, true);
    }

    /// <summary>
    /// Loads every uncached game slot, then every uncached guide slot, pausing 0.1 seconds before
    /// each load so the loads spread over several frames. Modes that share a slot through
    /// PREFAB_MODE_MAPPER are skipped once that slot is filled.
    /// </summary>
    private System.Collections.IEnumerator LoadResource() {
        ResourceManager rm = Game.GetInstance().GetResourceManager();
        for (int mode = 0; mode < Game.MODE_COUNT; mode++) {
            if (!rm.GetLoadedGamePrefab(mode)) {
                yield return new UnityEngine.WaitForSeconds(0.1f);
                rm.LoadGamePrefab(mode);
            }
        }
        for (int mode = 0; mode < Game.MODE_COUNT; mode++) {
            if (!rm.GetLoadedGuidePrefab(mode)) {
                yield return new UnityEngine.WaitForSeconds(0.1f);
                rm.LoadGuidePrefab(mode);
            }
        }
    }

    void Update() {
        // Escape flips the dialog's visibility each time the key is released.
        if (UnityEngine.Input.GetKeyUp(UnityEngine.KeyCode.Escape)) {
            RalmeBex.DialogBehaviour d = Game.GetInstance().GetDialog();
            d.Visible = !d.Visible;
        }
    }

    /// <summary>
    /// Activating the stored data before loading the scene means the play scene finds the mode's
    /// newest record already selected.
    /// </summary>
    private void PlaySelectMode(int mode) {
        Game.GetInstance().SetMode(mode);
        Game.GetInstance().GetStorage().SetActiveGameData(mode);
        UnityEngine.Application.LoadLevel("play");
    }

    // Gameに切り替え
    private void OnButtonBeginner(string etype) {
        PlaySelectMode(Game.MODE_BEGINNER);
    }

    private void OnButtonEasy(string etype) {
        PlaySelectMode(Game.MODE_EASY);
    }

    private void OnButtonNormal(string etype) {
        PlaySelectMode(Game.MODE_NORMAL);
    }

    private void OnButtonHard(string etype) {
        PlaySelectMode(Game.MODE_HARD);
    }

    /// <summary>
    /// Uses the mode stored in Storage and relies on its active GameData already being set, as the
    /// Storage constructor does for a mode in range.
    /// </summary>
    private void OnButtonChallenge(string etype) {
        Storage storage = Game.GetInstance().GetStorage();
        if (storage.ActiveMode >= 0 && storage.ActiveMode < Game.MODE_COUNT) {
            Game.GetInstance().SetMode(storage.ActiveMode);
            UnityEngine.Application.LoadLevel("play");
        }
    }

    private void OnDialogClose(string etype) {
        //ダイアログが終了したとき
    }

    private void OnDialogCancel(string etype) {
    }

    private void OnDialogOK(string etype) {
        //ダイアログからOKボタンを押されたとき
        UnityEngine.Application.Quit();
    }

    /// <summary>
    /// Indexed by the BUTTON_ constants, with BUTTON_COUNT setting its size.
    /// </summary>
    private RalmeBex.ButtonBehaviour[] _Buttons = new RalmeBex.ButtonBehaviour[BUTTON_COUNT];
}
