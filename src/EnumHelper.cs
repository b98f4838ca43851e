/*
 * Maps an enum value to text held in an attribute on its declared member. Each of the three
 * lookups finds the member by the value's name through reflection. It then reads the first
 * Description, DbTableName or ItemType attribute declared directly on that member and returns its
 * Text. If there is no such attribute, it falls back to the value's own name.
 */
using System;
using System.ComponentModel;

public class EnumHelper
{
    public EnumHelper()
    {
    }

    public static string GetDescription(System.Enum en)
    {
        Type type = en.GetType();

        System.Reflection.MemberInfo[] memInfo = type.GetMember(en.ToString());

        // A value with no single named member, such as an undefined number or a combination of
        // flags, prints as "3" or "A, B". GetMember then finds nothing, and that printed string is
        // returned.
        if (memInfo != null && memInfo.Length > 0)
        {
            object[] attrs = memInfo[0].GetCustomAttributes(typeof (Description), false);

            if (attrs != null && attrs.Length > 0)
                return ((Description) attrs[0]).Text;
        }

        return en.ToString();
    }

    public static string GetDbTableName(System.Enum en)
    {
        Type type = en.GetType();

        System.Reflection.MemberInfo[] memInfo = type.GetMember(en.ToString());

        if (memInfo != null && memInfo.Length > 0)
        {
            object[] attrs = memInfo[0].GetCustomAttributes(typeof (DbTableName), false);

            if (attrs != null && attrs.Length > 0)
                return ((DbTableName) attrs[0]).Text;
        }

        return en.ToString();
    }

    public static string GetItemType(System.Enum en)
    {
        Type type = en.GetType();

        System.Reflection.MemberInfo[] memInfo = type.GetMember(en.ToString());

        if (memInfo != null && memInfo.Length > 0)
        {
            object[] attrs = memInfo[0].GetCustomAttributes(typeof (ItemType), false);

            if (attrs != null && attrs.Length > 0)
                return ((ItemType) attrs[0]).Text;
        }

        return en.ToString();
    }
}
