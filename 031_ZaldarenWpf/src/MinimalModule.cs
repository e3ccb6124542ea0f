/*
 * Autofac module that registers the WPF dialog factory, loading animation, clipboard and
 * application wrappers as single instances, so every resolve returns the same object.
 */
using System.Reflection;
using Autofac;
using Zaldaren.Doubles.Windows;

namespace Zaldaren.Wpf;

public sealed class MinimalModule
	: Autofac.Module
{
	protected override void Load(ContainerBuilder builder)
	{
		base.Load(builder);

		builder
			.RegisterType<DialogFactory>()
			.As<IDialogFactory>()
			.SingleInstance();
		builder
			.RegisterType<LoadingAnimation>()
			.As<ILoadingAnimation>()
			.SingleInstance();
		builder
			.RegisterType<ClipboardWrapper>()
			.As<IClipboard>()
			.SingleInstance();
		builder
			.RegisterType<ApplicationWrapper>()
			.As<IApplication>()
			.SingleInstance();
	}
}
