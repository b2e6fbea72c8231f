/*
 * Groups two private nested enums, one naming tracking action keys and one naming river event
 * kinds; being private, they are visible only inside CoreEnum.
 */
using System;

namespace Util
{
    public class CoreEnum
    {
        private enum Action
        {
            categoryId,
            storeId,
            tagId,
            dealId,
            searchTerm
        }
        private enum Event
        {
            HomeRiver,
            CategoryRiver,
            StoreRiver,
            TagRiver,
            SearchRiver,
            DetailPage
        }
    }
}
