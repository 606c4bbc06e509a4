/*
 * Holds one caption entry, made up of a database id, skin id, group, name, value text and
 * description. All of these are fixed by a constructor and exposed only through read-only
 * properties, so an entry cannot be changed after it is built. Entries created without a stored id
 * carry the value -1 instead.
 */
namespace galvadex.Utils
{
    public class CCaption
    {
        // 公用常量
        private const int NULL_ID_VALUE = (-1);

        // 私有变量
        private int _iId;		 		// 数据库主键
        private int _iSkinID;	 		// 对应的皮肤类别
        private string _sGroup;	// 分类群组
        private string _sName;	// 元素名称
        private string _sValue;	// 语言值
        private string _sDescription;	// 语言描述

        // 公共构造函数
        public CCaption(int iTargetSkinID, string sTargetGroup, string sTargetName,
            string sTargetValue, string sTargetDescription) : this(NULL_ID_VALUE, iTargetSkinID,
                sTargetGroup, sTargetName, sTargetValue, sTargetDescription)
        {
        }

        /// <summary>
        /// The five-argument constructor chains here with NULL_ID_VALUE, so id reads -1 for any
        /// entry built without a database key, and callers can test for -1 to tell such entries
        /// apart.
        /// </summary>
        public CCaption(int iTargetID, int iTargetSkinID, string sTargetGroup, string sTargetName,
            string sTargetValue, string sTargetDescription)
        {
            // Cache info
            _iId = iTargetID;
            _iSkinID = iTargetSkinID;
            _sGroup = sTargetGroup;
            _sName = sTargetName;
            _sValue = sTargetValue;
            _sDescription = sTargetDescription;
        }


        // Class 属性

        #region Class Properties
        public int id
        {
            get
            {
                return _iId;
            }
        }

        public int skinID
        {
            get
            {
                return _iSkinID;
            }
        }

        public string group
        {
            get
            {
                return _sGroup;
            }
        }

        public string name
        {
            get
            {
                return _sName;
            }
        }

        public string Value
        {
            get
            {
                return _sValue;
            }
        }

        public string description
        {
            get
            {
                return _sDescription;
            }
        }
        #endregion
    }
}
