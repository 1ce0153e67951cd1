/*
 * Splits ItemsMax items into pages of ItemsPerPage and tracks a current page. It returns through
 * ref parameters the page index, the index of the page's first item and how many items the page
 * holds. NextPage advances and wraps to page 0, while CurrentPage reports the current page and
 * pulls it back if the item count shrank. The page count is recomputed on each read of Maximum, so
 * a change to ItemsMax or ItemsPerPage takes effect on the next call.
 */
namespace IpptCtrl.FlexibleKey
{
	public class FKeyPageController
	{

		#region Fields
		protected uint mItemsMax = 24;
		protected uint mItemsPerPage = 24;
		protected uint mPageCurrent = 0;
		protected uint mPageMax = 1;
		#endregion

		#region Properties
		public uint ItemsMax
		{
			set
			{
				if(value!=this.mItemsMax)
				{
					mItemsMax = value;
				}
			}
			get
			{
				return mItemsMax;
			}
		}

		public uint ItemsPerPage
		{
			set
			{
				if(value!=this.mItemsPerPage)
				{
					mItemsPerPage = value;
				}
			}
			get
			{
				return mItemsPerPage;
			}
		}
	
		public uint Current
		{
			get
			{
				return mPageCurrent;
			}
		}

		public uint Maximum
		{
			get
			{
				mPageMax = 1;
				if(this.ItemsPerPage > 0)
				{
					// Rounds up: 30 items at 24 per page give (30+23)/24 = 2 pages. Zero items
					// would give 0, and zero items per page skips the division, so both cases end
					// as one page.
					mPageMax = (this.ItemsMax + this.ItemsPerPage - 1)/this.ItemsPerPage;
					if(mPageMax == 0)
					{
						mPageMax = 1;
					}
				}
				return mPageMax;
			}
		}
		#endregion
		#region Methods
		public FKeyPageController()
		{
		}

		/// <summary>
		/// Get the next page's details....
		/// </summary>
		/// <param name="refCurrent"></param>
		/// <param name="refFirst"></param>
		/// <param name="refItems"></param>
		/// <returns>true if page number is changed from previous</returns>
		public bool NextPage(ref uint refCurrent, ref uint refFirst, ref uint refItems)
		{
			uint lPrevPage = this.mPageCurrent;

			// Wraps to 0 after the last page. With a single page it stays 0 and NextPage returns
			// false.
			this.mPageCurrent = (this.mPageCurrent+1)%this.Maximum;

			refCurrent = this.mPageCurrent;
			refFirst = this.mPageCurrent * this.ItemsPerPage;
			// The last page gets only the remainder: page 1 of 30 items gives first 24 and 30-24 =
			// 6 items.
			if((this.ItemsMax - refFirst) < this.ItemsPerPage )
			{
				refItems = this.ItemsMax - refFirst;
			}
			else
			{
				refItems = this.ItemsPerPage;
			}
			
			if(this.mPageCurrent!=lPrevPage)
				return true;
			else
				return false;
		}

		public void CurrentPage(ref uint refCurrent, ref uint refFirst, ref uint refItems)
		{
			// A current page left past the last one by a lower ItemsMax is taken as the last page.
			if(this.mPageCurrent >= this.Maximum)
			{
				this.mPageCurrent = this.Maximum - 1;
			}
			refCurrent = this.mPageCurrent;
			refFirst = this.mPageCurrent * this.ItemsPerPage;
			if((this.ItemsMax - refFirst) < this.ItemsPerPage )
			{
				refItems = this.ItemsMax - refFirst;
			}
			else
			{
				refItems = this.ItemsPerPage;
			}
		}
		#endregion
	}
}
