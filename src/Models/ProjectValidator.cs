/*
 * FluentValidation rules for Project: validation fails when Url is null, empty or only whitespace.
 */
namespace CefSharp.Wpf.Example.Models
{
  using FluentValidation;

  public class ProjectValidator : AbstractValidator<Project>
  {
    public ProjectValidator()
    {
      RuleFor(x => x.Url).NotEmpty().WithMessage("Please specify a first name");
    }
  }
}
