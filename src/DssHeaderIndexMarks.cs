namespace DSS.DssFormat
{
	//////////////////////////////////////////////////////////////////////////////////
	///////////////////////// index mark ///////////////////////////
	//////////////////////////////////////////////////////////////////////////////////
	/// <summary>
	///  Gives access to the index marks of an open DSS file.
	/// </summary>
	public sealed class DssHeaderIndexMarks
	{
		///////////////////////////////////////////////////////////////////////
		///////////////////////// Member Variable & member variable Function ///////////////////////////
		///////////////////////////////////////////////////////////////////////
		uint handle;
		int capacity;

		internal DssHeaderIndexMarks(uint handle)
		{
			this.handle = handle;
			// The value -1 means the capacity has not been read yet. The first Capacity read
			// replaces it with the native value, or with 0 if that call fails. The cached result
			// is reused and never re-queried.
			this.capacity = -1;
		}
	
		~DssHeaderIndexMarks()
		{
		}

		/// <summary>
		/// Gets the capacity for index mark.
		/// </summary>
		/// <value>The capacity for index mark.</value>
		public int Capacity
		{
			get
			{
				if (capacity == -1)
				{
					DssHeaderResult result = DssHeaderResult.ErrorFail;
					capacity = 0;
					if (handle != 0)
					{
						uint outCapacity = 0;
						result = DssFormatWrapper.DssGetIndexMarkCapacity(this.handle, out outCapacity);
						if (result == DssHeaderResult.Success)
						{
							capacity = (int)outCapacity;
						}
					}

					// This can throw only on the first read. Later reads return the cached value
					// without calling the native side.
					DssHeaderControl.ThrowExceptionForHeaderResult(result);
				}

				return capacity;
			}
		}
		
		/// <summary>
		/// Gets or sets the array of index marks.
		/// </summary>
		/// <value>The array of index marks.</value>
		/// <seealso cref="DSS.DssFormat.DssHeaderControl.DssSizeIndexMark"/>
		public int[] Items
		{
			get
			{
				DssHeaderResult result = DssHeaderResult.ErrorFail;
				int[] items = new int[0];

				if (handle != 0)
				{
					uint[] outItems = new uint[DssHeaderControl.DssSizeIndexMark];
					uint count = 0;
					result = DssFormatWrapper.DssGetIndexMarks(handle, outItems, out count, DssHeaderControl.DssSizeIndexMark);
					if (result == DssHeaderResult.Success)
					{
						int index;
						int length = 0;
						// The scan is bounded by the count the native call reports and stops early
						// at the first 0xffffffff. A reported count of 5 whose third slot is a
						// marker therefore gives 2 items.
						for (index = 0; index < count; index++)
						{
							if (outItems[index] == 0xffffffff)
								break;
							length++;
						}
						
						items = new int[length];
						for (index = 0; index < length; index++)
						{
							items[index] = (int)outItems[index];
						}
					}
				}

				DssHeaderControl.ThrowExceptionForHeaderResult(result);
				return items;
			}
			set
			{
				DssHeaderResult result = DssHeaderResult.ErrorFail;
				if (handle != 0)
				{
					uint[] inItems = new uint[0];

					if (value != null)
					{
						inItems = new uint[value.Length];
						
						for (int count = 0; count < value.Length; count++)
						{
							inItems[count] = (uint)value[count];
						}
					}
					
					// A null value still reaches the native call as an empty array with count 0.
					// Unlike the OptionItems setter, it is not skipped. No limit of
					// DssSizeIndexMark is applied to the array here.
					result = DssFormatWrapper.DssSetIndexMarks(handle, inItems, (uint)inItems.Length);
				}

				DssHeaderControl.ThrowExceptionForHeaderResult(result);
			}
		}

		///////////////////////////////////////////////////////////////////////
		///////////////////////// member function ///////////////////////////
		///////////////////////////////////////////////////////////////////////
		/// <summary>
		/// Inserts an index mark in indicated position.
		/// </summary>
		/// <param name="position">The insert position.</param>
		/// <returns>The result of this method.</returns>
		public DssHeaderResult Insert(int position)
		{
			DssHeaderResult result = DssHeaderResult.ErrorFail;
			if (handle != 0)
			{
				try
				{
					// A negative position becomes a large unsigned value. For example, -1 is
					// passed as 0xffffffff, which is the unused-slot marker.
					result = DssFormatWrapper.DssInsertIndexMark(handle, (uint)position);
				}
				catch
				{
				}
			}

			// Insert and Delete only return the result. They never throw, even when
			// EnableThrowException is set.
			return result;
		}

		/// <summary>
		/// Deletes an index mark in indicated position.
		/// </summary>
		/// <param name="position">The delete position.</param>
		/// <returns>The result of this method.</returns>
		public DssHeaderResult Delete(int position)
		{
			DssHeaderResult result = DssHeaderResult.ErrorFail;
			if (handle != 0)
			{
				try
				{
					result = DssFormatWrapper.DssDeleteIndexMark(handle, (uint)position);
				}
				catch
				{
				}
			}

			return result;
		}
	}
}
