/*
 * Maps item-type codes to their display labels, filled once per instance in the constructor.
 */
using System.Collections.Generic;

namespace PageEditor.Model
{
    public class ItemType
    {
        public Dictionary<string, string> TypeDict = new Dictionary<string, string>();

        public ItemType()
        {
            // Dictionary.Add throws on a duplicate key, so each code must stay distinct.
            TypeDict.Add("desc", "描述文字");
            TypeDict.Add("text", "文本");
            TypeDict.Add("richtext", "文本域");
            TypeDict.Add("radio", "单选");
            TypeDict.Add("check", "多选");
            TypeDict.Add("table", "表格");
        }
    }
}
