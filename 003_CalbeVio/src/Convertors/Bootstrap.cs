/*
 * Holds one lazily created Bootstrap whose Setup registers ChatPageViewModel in the default
 * SimpleIoc container, so later lookups of that view model can resolve it.
 */
using GalaSoft.MvvmLight.Ioc;
using CalbeVio.ViewModels.TextMessage;

namespace CalbeVio.Convertors
{
    public class Bootstrap
    {
        private static Bootstrap instance;

        public static Bootstrap Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Bootstrap();
                }
                return instance;
            }
        }


        public void Setup()
        {
            // Setup has to run before anything asks SimpleIoc.Default for ChatPageViewModel, since
            // the container only knows types registered with it.
            SimpleIoc.Default.Register<ChatPageViewModel>();
        }
    }
}
