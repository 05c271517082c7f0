using System.Diagnostics.CodeAnalysis;

namespace SYVETEC.MagExplorer.PluginManager.Models.DriveModel.RegisterTable.TableDataPoint
{
	/// <summary>
	/// DataPoint that holds a valid relative or absolute URI.
	/// </summary>
	public record UriDataPoint : DataPoint, IComparable<UriDataPoint>
	{
		/// <summary>
		/// Holds the value for the Value property.
		/// </summary>
		private volatile Uri _value;

		/// <summary>
		/// Returns EqualityContract for UriDataPoint (override in derived classes).
		/// </summary>
		protected override Type EqualityContract
		{
			get
			{
				// Keeps record equality from treating a base DataPoint or a different subtype as
				// equal to a UriDataPoint, even when the shared members match.
				return typeof(UriDataPoint);
			}
		}

		/// <summary>
		/// Gets or sets the URI of this data point.
		/// </summary>
		public Uri Value
		{
			get
			{
				return _value;
			}
			set
			{
				_value = value;
			}
		}

		/// <inheritdoc/>
		public override int CompareTo(DataPoint? other)
		{
			// Only another UriDataPoint is compared by path segments; any other kind of DataPoint
			// falls back to the base ordering.
			if (other is UriDataPoint udp)
			{
				return CompareTo(udp);
			}
			else
			{
				return base.CompareTo(other);
			}
		}

		/// <summary>
		/// Compares this object to another UriDataPoint.
		/// </summary>
		/// <param name="udp">Another UriDataPoint to compare to this one.</param>
		/// <returns>Returns an integer that indicates how the objects compare.
		/// If less than zero, this object compares to the other DataPoint as less.
		/// If zero, they are equal.
		/// If greater than zero, this DataPoint compares to the other DataPoint as greater.</returns>
		public int CompareTo(UriDataPoint? udp)
		{
			// A null argument sorts before every instance, so this method never returns zero or
			// greater for null.
			if (udp is null) //This ensures that null is always lower.
			{
				return -1;
			}

			var uri = Value;
			var uri2 = udp.Value;

			// Segments is defined only for absolute URIs, so relative ones, which the validator
			// accepts, are split by GetSegments instead.
			string[] segments = GetSegments(uri);
			string[] segments2 = GetSegments(uri2);

			for (int i = 0; i < Math.Min(segments.Length, segments2.Length); i++)
			{
				string seg1 = segments[i];
				string seg2 = segments2[i];

				// This is a culture-sensitive string comparison, so the order can change with the
				// current culture.
				int compare = seg1.CompareTo(seg2);
				if (compare != 0)
				{
					return compare;
				}
			}

			// When one list of segments is a prefix of the other, the shorter one sorts first,
			// e.g. "par:/a/" comes before "par:/a/b".
			return segments.Length - segments2.Length;
		}

		/// <summary>
		/// Returns the path segments of an absolute or relative URI.
		/// </summary>
		private static string[] GetSegments(Uri uri)
		{
			if (uri.IsAbsoluteUri)
			{
				return uri.Segments;
			}
			var segments = new List<string>();
			string path = uri.OriginalString;
			int start = 0;
			for (int i = 0; i < path.Length; i++)
			{
				if (path[i] == '/')
				{
					segments.Add(path.Substring(start, i + 1 - start));
					start = i + 1;
				}
			}
			if (start < path.Length)
			{
				segments.Add(path.Substring(start));
			}
			return segments.ToArray();
		}

		/// <inheritdoc/>
		public override string Text
		{
			get
			{
				// Setting the text is not supported; new values have to go through SetNew so that
				// they are parsed and validated first.
				return _value.ToString();
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		/// <inheritdoc/>
		public override uint UIntValue
		{
			get
			{
				// This is a hash of the URI, not a value stored on the drive; writes to it are
				// silently ignored.
				return (uint)_value.GetHashCode();
			}
			set
			{ }
		}

		/// <inheritdoc/>
		public override long LongValue
		{
			get
			{
				return _value.GetHashCode();
			}
			set
			{ }
		}

		/// <inheritdoc/>
		protected override IDataPointValidator DefaultValidator
		{
			get
			{
				return new UriDataPointValidator();
			}
		}

		/// <inheritdoc/>
		public override bool SetNew(string newData)
		{
			// If a custom validator has been set in place of the default one, SetNew always
			// returns false and Value is left as it was.
			if (Validator is UriDataPointValidator validator)
			{
				if (validator.ValidateNew(newData, out Uri? newUri))
				{
					var old = this with { };
					this.Value = newUri;
					_attributes |= DataAttributes.Unsaved;
					NotifyChanged(old);
					return true;
				}
			}
			return false;
		}

		/// <inheritdoc/>
		public override string ToString()
		{
			var sb = new System.Text.StringBuilder();
			sb.Append(nameof(UriDataPoint));
			sb.Append(" { ");
			if (PrintMembers(sb))
			{
				sb.Append(' ');
			}
			sb.Append('}');
			return sb.ToString();
		}

		/// <inheritdoc/>
		protected override bool PrintMembers(System.Text.StringBuilder builder)
		{
			if (base.PrintMembers(builder))
			{
				builder.Append(", ");
			}
			builder.Append(nameof(Value));
			builder.Append(" = ");
			builder.Append((object?)this.Value);
			return true;
		}

		/// <inheritdoc/>
		public override int GetHashCode()
		{
			// Mixes the base hash with the URI hash so that two points with equal base members but
			// different URIs usually hash differently.
			return base.GetHashCode() * -1521134295 + EqualityComparer<Uri>.Default.GetHashCode(_value);
		}

		/// <inheritdoc/>
		public virtual bool Equals(UriDataPoint? other)
		{
			return ReferenceEquals(this, other) || base.Equals(other) && EqualityComparer<Uri>.Default.Equals(_value, other._value);
		}

		/// <summary>
		/// Initializes a new instance of the UriDataPoint class as a copy of the original instance.
		/// </summary>
		/// <param name="original">The instance being copied.</param>
		protected UriDataPoint(UriDataPoint original) : base(original)
		{
			_value = original._value;
		}

		/// <summary>
		/// Default constructor, initializes new instance to par: URI.
		/// </summary>
		public UriDataPoint() : base()
		{
			// The default value is the bare "par:" scheme URI, so Value is never null after
			// construction.
			_value = new Uri("par:");
		}

		/// <summary>
		/// Validator for UriDataPoint.
		/// </summary>
		private class UriDataPointValidator : IDataPointValidator
		{
			/// <inheritdoc/>
			public bool ValidateCurrent(DataPoint dp)
			{
				if (dp is UriDataPoint)
				{
					return true;
				}
				// A non-URI DataPoint counts as valid only when its Text parses as an absolute or
				// relative URI.
				return Uri.TryCreate(dp.Text, UriKind.RelativeOrAbsolute, out _);
			}

			/// <inheritdoc/>
			public bool ValidateNew(DataPoint dp, string newData)
			{
				return Uri.TryCreate(newData, UriKind.RelativeOrAbsolute, out _);
			}

			/// <summary>
			/// Validates the URI and outputs the new Uri.
			/// </summary>
			/// <param name="newData">New uri to put in property Value.</param>
			/// <param name="newUri">New Uri valid for UriDataPoint instance, null if not valid.</param>
			/// <returns>True if the new uri is valid for the UriDataPoint instance. False if the object has not been changed.</returns>
			public bool ValidateNew(string newData, [NotNullWhen(true)] out Uri? newUri)
			{
				return Uri.TryCreate(newData, UriKind.RelativeOrAbsolute, out newUri);
			}
		}
	}
}
