/*
 * A numeric point for a secret code: every assignment through TrySetByValue must pass the
 * caller-supplied ValidateValue predicate. SetNew routes text through the ISecretDataPoint parse
 * instead of the base range-checked path. Assigned access is merged with
 * EveryoneWriteFactoryWriteRead through MergeRestrictive.
 */
using SYVETEC.MagExplorer.Utilities.Services.UserManagement;
using NLog;
using PluginManager.Utilities;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;
using static SYVETEC.MagExplorer.Utilities.Services.UserManagement.AccessData;

namespace SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable.TableDataPoint
{
    public record PasswordNumericDataPoint : NumericDataPoint, ISecretDataPoint
    {
        private AccessData _accessData;

        public PasswordNumericDataPoint(Func<uint, bool> ValidateValue) : base()
        {
            _validateValue = ValidateValue;
            _accessData = EveryoneWriteFactoryWriteRead;
        }

        public void Deconstruct(out Func<uint, bool> ValidateValue)
        {
            ValidateValue = this.ValidateValue;
        }

        public Func<uint, bool> ValidateValue { get => _validateValue; init => _validateValue = value; }

        private readonly Func<uint, bool> _validateValue;

        public override AccessData Access { get => _accessData; set => _accessData = EveryoneWriteFactoryWriteRead.MergeRestrictive(value); }

        /// <summary>
        /// The cast is needed to reach the interface's default method, which parses to uint and
        /// then calls TrySetByValue below.
        /// </summary>
        public bool TrySetByText(string value) => ((ISecretDataPoint)this).TrySetByValue(value);

        public bool TrySetByValue(uint value)
        {
            if (this.ValidateValue(value))
            {
                // Returns true even when the value is unchanged and no notification fires.
                this.Value = value;
                return true;
            }
            return false;
        }
        public override bool SetNew(string newData) => TrySetByText(newData);
    }
}
