/*
 * Tests the video models: CoreModel's PropertyChanged notification through a small subclass, and
 * the content rating scheme each MediaContentModel kind reports. Concrete emits a runtime subclass
 * of each kind, overriding every public abstract method with one that throws, so the test can
 * construct an instance and read ContentRatingType from it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Reflection.Emit;
using Microsoft.Xbox.Samples.Video.Models;
using Xunit;

namespace Tests
{
    public class ModelTests
    {
        private class TitledModel : CoreModel
        {
            private string _title;
            public string Title
            {
                get { return _title; }
                set { _title = value; RaisePropertyChanged("Title"); }
            }
        }

        [Fact]
        public void CoreModelNotifiesItsSubscribers()
        {
            var model = new TitledModel();
            // Set before anyone subscribes, so the single expected name shows that earlier changes
            // are not replayed to a new handler.
            model.Title = "unobserved";
            var changed = new List<string>();
            model.PropertyChanged += (sender, e) => { Assert.Same(model, sender); changed.Add(e.PropertyName); };

            model.Title = "observed";

            Assert.Equal(new[] { "Title" }, changed);
        }

        [Theory]
        [InlineData(typeof(MovieModel), ContentRatingType.Movie)]
        [InlineData(typeof(BonusModel), ContentRatingType.Movie)]
        [InlineData(typeof(BundleModel), ContentRatingType.Movie)]
        [InlineData(typeof(EpisodeModel), ContentRatingType.TV)]
        [InlineData(typeof(SeriesModel), ContentRatingType.TV)]
        public void EachKindHasItsRatingScheme(Type kind, ContentRatingType expected)
        {
            // The assertion can only pass if ContentRatingType is implemented by the model itself,
            // since every abstract method, property getters included, is overridden to throw
            // NotImplementedException.
            var content = (MediaContentModel)Activator.CreateInstance(Concrete(kind));
            Assert.Equal(expected, content.ContentRatingType);
        }

        /// <summary>
        /// Makes a concrete subclass of an abstract model whose abstract members throw.
        /// </summary>
        private static Type Concrete(Type abstractModel)
        {
            // A fresh run-only dynamic assembly per call, named after the model, keeps each
            // emitted type apart from those made for the other InlineData cases.
            ModuleBuilder module = AssemblyBuilder.DefineDynamicAssembly(new AssemblyName("Concrete" + abstractModel.Name), AssemblyBuilderAccess.Run)
                .DefineDynamicModule("Concrete");
            TypeBuilder type = module.DefineType("Concrete" + abstractModel.Name, TypeAttributes.Public, abstractModel);
            // GetMethods returns public methods, inherited ones included, so abstract members
            // declared on base models are overridden too; non-public abstract members are not.
            foreach (MethodInfo m in abstractModel.GetMethods())
            {
                if (!m.IsAbstract)
                    continue;
                Type[] parameters = Array.ConvertAll(m.GetParameters(), p => p.ParameterType);
                MethodBuilder impl = type.DefineMethod(m.Name, MethodAttributes.Public | MethodAttributes.Virtual | MethodAttributes.HideBySig,
                    m.ReturnType, parameters);
                ILGenerator il = impl.GetILGenerator();
                il.Emit(OpCodes.Newobj, typeof(NotImplementedException).GetConstructor(Type.EmptyTypes));
                il.Emit(OpCodes.Throw);
                // Binds the new method to the abstract slot explicitly, so the override does not
                // depend on matching by name and signature alone.
                type.DefineMethodOverride(impl, m);
            }
            return type.CreateType();
        }
    }
}
