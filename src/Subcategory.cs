/// <summary>
/// A Category that also records its parent Category; equality stays Id-based.
/// </summary>
public class Subcategory : Category
{
	public Category ParentCategory;
}
