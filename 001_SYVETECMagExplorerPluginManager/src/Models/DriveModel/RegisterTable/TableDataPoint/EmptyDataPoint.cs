/*
 * A shared placeholder point that always reads as empty text and zero and ignores every write. It
 * is its own validator and rejects all new data. It uses the propagator from EventNonPropagator in
 * place of the base change propagator.
 */
using SYVETEC.MagExplorer.Utilities.Services.UserManagement;
using SYVETEC.MagExplorer.Utilities.Utilities.EventPropagation;

namespace SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable.TableDataPoint
{
    public record EmptyDataPoint : DataPoint, IDataPointValidator
    {
        /// <summary>
        /// Lazy creation together with the private constructor yields a single instance per
        /// process.
        /// </summary>
        private static readonly Lazy<DataPoint> _instance = new(() => new EmptyDataPoint());

        private EmptyDataPoint()
        {
        }

        //Singleton like
        public static DataPoint Instance => _instance.Value;

        public override string? Text { get => ""; set { } }

        public override uint UIntValue { get => 0; set { } }

        public override long LongValue { get => 0; set { } }

        protected override IDataPointValidator DefaultValidator => this;

        protected override IEventPropagator<DataPointChanged> MakeChangePropagator()
        {
            return EventNonPropagator<DataPointChanged>.GetInstance();
        }

        public bool ValidateNew(DataPoint dp, string newData) => false;

        public bool ValidateCurrent(DataPoint dp) => true;

        public override bool SetNew(string newData) => false;

        /// <summary>
        /// Compares the empty text with the other point's text; a null other returns -1.
        /// </summary>
        public override int CompareTo(DataPoint? other) => other is null
            ? -1
            : Text.CompareTo(other.Text);
    }
}
