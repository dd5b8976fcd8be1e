/*
 * Plain data types for moves, undo history and saved card layouts, plus declarations of types for
 * the ad and text libraries. MoveData and UndoData are small records holding a board position.
 * UndoBehaviour keeps UndoData entries last in, first out. ObjectData pairs card ids with position
 * ids in two parallel lists, which Storage reads from and writes to PlayerPrefs. The
 * GoogleMobileAds and TMPro declarations carry no behaviour of their own.
 */
namespace ud {
    //Positionは一手ごとのデータ
    internal class MoveData {
        /// <summary>
        /// X and Y stay at -1 unless the three-argument constructor sets them.
        /// </summary>
        public bool Valid;
        public int X;
        public int Y;

        public MoveData() {
            this.Valid = false;
            this.X = -1;
            this.Y = -1;
        }

        public MoveData(bool v) {
            this.Valid = v;
            this.X = -1;
            this.Y = -1;
        }

        public MoveData(bool v, int x, int y) {
            this.Valid = v;
            this.X = x;
            this.Y = y;
        }

        /// <summary>
        /// Passes X and Y to Helper as they are, including the -1 defaults.
        /// </summary>
        public UnityEngine.Vector3 GetWorldPosition() {
            return Helper.GetCardWorldPosition(this.X, this.Y);
        }
    }

    /// <summary>
    /// Pairs a card with the grid coordinates saved for undoing a move.
    /// </summary>
    internal class UndoData {
        public CardBehaviour Card;
        public int X;
        public int Y;
        public UndoData(CardBehaviour cb, int x, int y) {
            this.Card = cb;
            this.X = x;
            this.Y = y;
        }
    }

    /// <summary>
    /// Undo history used as a stack: Add pushes an entry and Consume pops the newest one.
    /// </summary>
    internal class UndoBehaviour {
        private System.Collections.Generic.List<UndoData> Undo = new System.Collections.Generic.List<UndoData>();

        public void Clear() {
            this.Undo.Clear();
        }

        public void Add(UndoData data) {
            this.Undo.Add(data);
        }

        /// <summary>
        /// Returns and removes the last entry, or returns null when the list is empty, so callers
        /// must check for null.
        /// </summary>
        public UndoData Consume() {
            int count = this.Undo.Count;
            if (count > 0) {
                UndoData data = this.Undo[count - 1];
                this.Undo.RemoveAt(count - 1);
                return data;
            }
            return null;
        }
    }

    /// <summary>
    /// Card ids and position ids kept in two lists, where entry i of one belongs with entry i of
    /// the other. Append is the only method here that grows them, and it adds to both together.
    /// </summary>
    internal class ObjectData {
        private System.Collections.Generic.List<int> _CardId = new System.Collections.Generic.List<int>();
        private System.Collections.Generic.List<int> _PositionId = new System.Collections.Generic.List<int>();

        public System.Collections.Generic.List<int> CardId {
            get {
                return this._CardId;
            }
        }

        public System.Collections.Generic.List<int> PositionId {
            get {
                return this._PositionId;
            }
        }

        /// <summary>
        /// Counted from PositionId. Both lists are exposed directly, so a caller that changes only
        /// one of them makes Size disagree with CardId.
        /// </summary>
        public int Size {
            get {
                return this._PositionId.Count;
            }
        }

        public void Append(int cid, int pid) {
            this._CardId.Add(cid);
            this._PositionId.Add(pid);
        }
    }
}

namespace GoogleMobileAds.Api {
    public enum Gender {
        Unknown,
        Male,
        Female,
    }

    public enum AdPosition {
        Top,
        Bottom,
    }
}

namespace GoogleMobileAds.Common {
    internal interface IAdListener {
        void FireAdLoaded();
        void FireAdFailedToLoad(string message);
        void FireAdOpened();
        void FireAdClosing();
        void FireAdClosed();
        void FireAdLeftApplication();
    }
    //バナー広告
    internal interface IGoogleMobileAdsBannerClient {
        void CreateBannerView(string adUnitId, GoogleMobileAds.Api.AdSize adSize, GoogleMobileAds.Api.AdPosition position);
        void LoadAd(GoogleMobileAds.Api.AdRequest request);
        void ShowBannerView();
        void HideBannerView();
        void DestroyBannerView();
    }
    //インタースティシャル広告    
    internal interface IGoogleMobileAdsInterstitialClient {
        void CreateInterstitialAd(string adUnitId);
        void LoadAd(GoogleMobileAds.Api.AdRequest request);
        bool IsLoaded();
        void ShowInterstitial();
        void DestroyInterstitial();
    }
}


namespace TMPro {
    public enum MaskingOffsetMode {
        Percentage,
        Pixel,
    }
    public enum MaskingTypes {
        MaskOff,
        MaskHard,
        MaskSoft,
    }

    public enum TextureMappingOptions {
        Character,
        Line,
        Paragraph,
        MatchAspect,
    }

    public enum Compute_DistanceTransform_EventTypes {
        Processing,
        Completed,
    }

    /// <summary>
    /// The values combine as bit flags: BoldItalic is Bold 1 plus Italic 2, giving 3, and
    /// BoldItalicUnderline is 1 + 2 + 4, giving 7.
    /// </summary>
    public enum FontStyles {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        Underline = 4,
        BoldItalic = 3,
        BoldUnderline = 5,
        BoldItalicUnderline = 7,
        ItalicUnderline = 6,
    }

    public enum AnchorPositions {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight,
        BaseLine,
    }

    /// <summary>
    /// Center and Right take 1 and 2 implicitly, so the explicit 3 on Justified continues the
    /// sequence.
    /// </summary>
    public enum AlignmentTypes {
        Left = 0,
        Center,
        Right,
        Justified = 3,
    }

    public struct LineInfo {
        public int characterCount;
        public int spaceCount;
        public int wordCount;
        public int firstCharacterIndex;
        public int lastCharacterIndex;
        public float lineLength;
        public Extents lineExtents;
    }

    public struct TMPro_CharacterInfo {
        public char character;
        public short lineNumber;
        public short charNumber;
        public short index;
        public short vertexIndex;
        public UnityEngine.Vector3 bottomLeft;
        public UnityEngine.Vector3 topRight;
        public float topLine;
        public float baseLine;
        public float bottomLine;
        public float aspectRatio;
        public float scale;
        public UnityEngine.Color32 color;
        public FontStyles style;
        public bool isVisible;
    }

    public struct TMPro_MeshInfo {
        public UnityEngine.Vector3[] vertices;
        public UnityEngine.Vector2[] uv0s;
        public UnityEngine.Vector2[] uv2s;
        public UnityEngine.Color32[] vertexColors;
        public UnityEngine.Vector3[] normals;
        public UnityEngine.Vector4[] tangents;
    }

    public struct TMPro_TextMetrics {
        public int characterCount;
        public int wordCount;
        public int spaceCount;
        public int lineCount;
        public UnityEngine.Rect textRect;
    }

    /// <summary>
    /// A value type, so assigning it copies every field, including the nested LineInfo.
    /// </summary>
    public struct WordWrapState {
        public int previous_WordBreak;
        public int total_CharacterCount;
        public int visible_CharacterCount;
        public float maxLineLength;
        public int wordCount;
        public FontStyles fontStyle;
        public float fontScale;
        public float xAdvance;
        public float baselineOffset;
        public LineInfo lineInfo;
        public UnityEngine.Color32 vertexColor;
        public Extents meshExtents;
    }
}
