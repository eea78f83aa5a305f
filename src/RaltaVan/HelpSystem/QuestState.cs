namespace RaltaVan.HelpSystem {
	public enum QuestState { ToDo, Done }
}
