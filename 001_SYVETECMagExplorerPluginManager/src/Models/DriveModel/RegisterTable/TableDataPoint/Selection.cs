/*
 * Describes one selectable entry: a numeric Value, a raw text, and a radix that is used only when
 * the value is shown with the text. The PolymorphicJsonDerivedType names tell the derived records
 * apart in JSON, and the blank and secret kinds have their own converters. Setting
 * ShowValueWithText raises PropertyChanged for Text, so bound views read the composed string
 * again.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable.TableDataPoint.SelectionJsonConverters;

namespace SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable.TableDataPoint;

[JsonConverter(typeof(RootPolymorphicJsonConverter<Selection>))]
[PolymorphicJsonDerivedType(typeof(BlankSelection), "BlankSelection")]
[PolymorphicJsonDerivedType(typeof(BasicSelection), "BasicSelection")]
[PolymorphicJsonDerivedType(typeof(SecretSelection), "SecretSelection")]
public abstract record Selection(uint Value, string text, uint ValueRadix = 10) : INotifyPropertyChanged
{
    public uint Value { get; init; } = Value;

    [JsonPropertyName("Text")]
    public string text { get; init; } = text;

    public uint ValueRadix { get; init; } = ValueRadix;

    [JsonIgnore]
    public string Text
    {
        get
        {
            if (ShowValueWithText)
            {
                var ret = new System.Text.StringBuilder();
                _ = ret.Append('(');
                // Examples: Value 7 with radix 10 gives "(  7) - text", padded to three
                // characters. Value 10 with radix 16 gives "(0x0a) - text", because an odd hex
                // length gets a leading zero. Value 5 with radix 2 gives "(0b101) - text".
                switch (ValueRadix)
                {
                    case 10:
                        {
                            var val = Convert.ToString(Value, 10);
                            int missingChars = 3 - val.Length;
                            if (missingChars > 0)
                            {
                                ret.Append(' ', missingChars);
                            }
                            ret.Append(val);
                            break;
                        }
                    case 2:
                        {
                            var val = Convert.ToString(Value, 2);
                            ret.Append("0b");
                            ret.Append(val);
                            break;
                        }
                    case 16:
                        {
                            ret.Append("0x");
                            var val = Convert.ToString(Value, 16);
                            if (val.Length % 2 != 0)
                            {
                                ret.Append('0');
                            }
                            ret.Append(val);
                            break;
                        }
                    // With any other radix, reading Text throws while ShowValueWithText is on.
                    default:
                        throw new InvalidOperationException();
                }
                return ret.Append(") - ").Append(text).ToString();
            }
            return text;
        }
    }

    public event PropertyChangedEventHandler? PropertyChanged;

    public virtual bool ShowValueWithText { get => showValueWithText; set { showValueWithText = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Text))); } }
    private bool showValueWithText;

    [PolymorphicChildJsonConverter(typeof(BlankSelectionConverter))]
    public record BlankSelection : Selection
    {
        /// <summary>
        /// A blank entry has value 0 and empty text, so in a SelectionList it takes key 0.
        /// </summary>
        public BlankSelection() : base(0, string.Empty) { }
    }

    public record BasicSelection : Selection
    {
        [JsonConstructor]
        public BasicSelection(uint Value, string text) : base(Value, text) { }
    }

    [PolymorphicChildJsonConverter(typeof(SecretSelectionJsonConverter))]
    public record SecretSelection : Selection
    {
        /// <summary>
        /// Always false, and the setter is ignored. A secret entry's Text is therefore its raw
        /// text, even when the list turns the display flag on.
        /// </summary>
        public override bool ShowValueWithText { get => false; set { } }

        [JsonConstructor]
        public SecretSelection(uint Value, string text) : base(Value, text) { }
    }
}
