namespace ZenlaRen.Diagram.Templates
{
	/// <summary>
	/// Kinds of graph templates (the wizard lists them in this order).
	/// </summary>
	public enum GraphSubTemplates
	{
		Circle,
		CircleWithCenter,
		CompleteGraph,
		RectangularGrid,
		TriangularGrid
	}

	/// <summary>
	/// Kinds of tree templates (the wizard lists them in this order).
	/// </summary>
	public enum TreeSubTemplates
	{
		SimpleTree,
		ContainmentTree,
		ExplorerTree
	}

	/// <summary>
	/// Kinds of organization chart templates (the wizard lists them in this order).
	/// </summary>
	public enum OrganizationChartSubTemplates
	{
		VariablePersonsAtLevel,
		SingleParentHorizontal,
		SingleParentVertical
	}
}
