/*
 * Two service steps: StepInit at 0, then Step_Normal at 1.
 */
namespace Enums
{
	public enum Service_step
	{
		StepInit = 0, //!< Инициализация
		Step_Normal = 1,
	}
}
