using Unity;
using Zero.Core.Validation;

namespace Zero.Core.Services
{
    public class ValidationService : IValidationService
    {
        private readonly IUnityContainer container;

        public ValidationService(IUnityContainer container)
        {
            this.container = container;
        }

        public ValidationState Validate<T>(T model)
        {
            if (!container.IsRegistered<IValidator<T>>())
            {
                return new ValidationState();
            }
            return container.Resolve<IValidator<T>>().Validate(model);
        }
    }
}
