/*
 * Makes sure a named Outlook category exists in the session's category list. If it has to create
 * one, it colours it dark blue. Outlook's COM objects are reached through late-bound reflection
 * calls, and each one is registered with a CComContainer so it is released when the using block
 * ends. The helpers below merge a category name into an item's comma-separated Categories string.
 */
using System;
using Microsoft.Office.Interop.Outlook;
using NLog;

// http://www.add-in-express.com/forum/read.php?CAT=2&id=23027
namespace galvadex.Client.COMAddin.OL
{
    public class CCategories
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        public static bool AddCategoryIfMissing(string Name)
        {
            return AddCategoryIfMissing_Late(Name);
        }

        private static bool AddCategoryIfMissing_Late(string Name)
        {
            // Major versions below 12 return false at once, without touching any COM object.
            if (COlState.majorOlVersion < 12)
                return false;

            // Every COM object obtained below is added to this container, and disposing it at the
            // end of the using block releases them. This also happens on the early returns and
            // when the catch runs.
            using (CComContainer ol_ComCatList = new CComContainer())
            {
                try
                {
                    NameSpace olNameSpace;
                    ol_ComCatList.Add(olNameSpace = COlState.adxModule.outlookApp.Session);

                    object compObjCategories;
                    // Categories is read by name through InvokeMember, so the property is resolved
                    // at run time rather than bound at compile time.
                    ol_ComCatList.Add(compObjCategories = olNameSpace.GetType().InvokeMember(
                        "Categories", System.Reflection.BindingFlags.GetProperty,
                        null, olNameSpace, null));

                    object compObjCategory;
                    object[] aParams = new object[] { Name };
                    // A null result from Item is taken to mean the category is missing. If the
                    // lookup throws instead, the catch below returns false.
                    ol_ComCatList.Add(compObjCategory = compObjCategories.GetType().InvokeMember(
                        "Item", System.Reflection.BindingFlags.GetProperty,
                        null, compObjCategories, aParams));

                    if (compObjCategory == null)
                    {
                        // The same parameter array, holding only Name, is passed to Add.
                        ol_ComCatList.Add(compObjCategory = compObjCategories.GetType().InvokeMember("Add",
                            System.Reflection.BindingFlags.InvokeMethod, null,
                            compObjCategories, aParams));

                        if (compObjCategory != null)
                        {
                            // aParams is reused here to pass the colour value to the Color
                            // property setter.
                            aParams = new object[] { OlCategoryColor.olCategoryColorDarkBlue };
                            compObjCategory.GetType().InvokeMember("Color",
                                System.Reflection.BindingFlags.SetProperty,
                                null, compObjCategory, aParams);

                            // Returns true only when a category was created here and its colour
                            // was set. A category that already exists leads to false at the end.
                            return true;
                        }
                    }

                    return false;
                }
                catch (System.Exception ex)
                {
                    // Any failure is logged at Info level and returned as false. Callers therefore
                    // cannot tell a failure apart from a category that already existed.
                    logger.Info(ex, nameof(AddCategoryIfMissing_Late), "Cannot add category due to exception. Ignoring error.");
                    return false;
                }
            }
        }

        [Obsolete("Not used anymore, but where are we doing this now???", true)]
        public static void CategorizeItem(Microsoft.Office.Interop.Outlook._MailItem item, string categoryName)
        {
            string categories = item.Categories;

            categories = AppendCategory(categories, categoryName);

            item.Categories = categories;
        }

        [Obsolete("Not used anymore, but where are we doing this now???", true)]
        public static void CategorizeItem(Microsoft.Office.Interop.Outlook._DocumentItem item, string categoryName)
        {
            string categories = item.Categories;

            categories = AppendCategory(categories, categoryName);

            item.Categories = categories;
        }

        /// <summary>
        /// A null string becomes just the name. Otherwise the name is searched for as a substring
        /// of the whole string. For example, with "Work,Home", both "Home" and "Hom" are found, so
        /// the string is left unchanged.
        /// </summary>
        private static string AppendCategory(string categories, string categoryName)
        {
            if (categories != null)
            {
                if (categories.IndexOf(categoryName) < 0)
                    categories = categories + "," + categoryName;
            }
            else
            {
                categories = categoryName;
            }
            return categories;
        }

        /// <summary>
        /// This overload splits on commas, trims each entry and looks for an exact, case-sensitive
        /// match. For example, "Work, Home" with "Home" stays unchanged and returns false. With
        /// "Travel" it becomes "Work, Home,Travel" and returns true, and a null string becomes the
        /// name and returns true.
        /// </summary>
        public static bool AppendCategory(ref string categories, string categoryName)
        {
            if (categories != null)
            {
                if (Array.IndexOf(Array.ConvertAll(categories.Split(','), c => c.Trim()), categoryName) < 0)
                {
                    categories = categories + "," + categoryName;
                    return true;
                }
            }
            else
            {
                categories = categoryName;
                return true;
            }
            return false;
        }
    }
}
