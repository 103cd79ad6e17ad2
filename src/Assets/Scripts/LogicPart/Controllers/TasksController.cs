/// <summary>The tasks (main city); its screen is not in this assembly.</summary>
public class TasksController : BlankScreenController<TasksController>
{
    public TasksController() : base("force/ui/tasksui/tasksui")
    {
    }

    public void InitUi()
    {
        OpenBlank();
    }
}
