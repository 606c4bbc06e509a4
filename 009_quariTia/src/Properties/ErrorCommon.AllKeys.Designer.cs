namespace quariTia.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class ErrorCommon {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ErrorCommon() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("quariTia.Properties.ErrorCommon", typeof(ErrorCommon).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        
        public static string E3800 {
            get {
                return ResourceManager.GetString("E3800", resourceCulture);
            }
        }

        public static string E3801 {
            get {
                return ResourceManager.GetString("E3801", resourceCulture);
            }
        }
        
        public static string E3802 {
            get {
                return ResourceManager.GetString("E3802", resourceCulture);
            }
        }

        public static string E3803 {
            get {
                return ResourceManager.GetString("E3803", resourceCulture);
            }
        }
        
        public static string E3804 {
            get {
                return ResourceManager.GetString("E3804", resourceCulture);
            }
        }

        public static string E3805 {
            get {
                return ResourceManager.GetString("E3805", resourceCulture);
            }
        }
        
        public static string E3806 {
            get {
                return ResourceManager.GetString("E3806", resourceCulture);
            }
        }
        
        public static string E3807 {
            get {
                return ResourceManager.GetString("E3807", resourceCulture);
            }
        }

        public static string E3810 {
            get {
                return ResourceManager.GetString("E3810", resourceCulture);
            }
        }
        
        public static string E3811 {
            get {
                return ResourceManager.GetString("E3811", resourceCulture);
            }
        }
        
        public static string E3812 {
            get {
                return ResourceManager.GetString("E3812", resourceCulture);
            }
        }
        
        public static string E3814 {
            get {
                return ResourceManager.GetString("E3814", resourceCulture);
            }
        }
        
        public static string E3815 {
            get {
                return ResourceManager.GetString("E3815", resourceCulture);
            }
        }
        
        public static string E3816 {
            get {
                return ResourceManager.GetString("E3816", resourceCulture);
            }
        }
        
        public static string E3817 {
            get {
                return ResourceManager.GetString("E3817", resourceCulture);
            }
        }
        
        public static string E3818 {
            get {
                return ResourceManager.GetString("E3818", resourceCulture);
            }
        }
        
        public static string E3819 {
            get {
                return ResourceManager.GetString("E3819", resourceCulture);
            }
        }
        
        public static string E3820 {
            get {
                return ResourceManager.GetString("E3820", resourceCulture);
            }
        }
        
        public static string E3821 {
            get {
                return ResourceManager.GetString("E3821", resourceCulture);
            }
        }
        
        public static string E3822 {
            get {
                return ResourceManager.GetString("E3822", resourceCulture);
            }
        }
        
        public static string E3823 {
            get {
                return ResourceManager.GetString("E3823", resourceCulture);
            }
        }
        
        public static string E3824 {
            get {
                return ResourceManager.GetString("E3824", resourceCulture);
            }
        }
        
        public static string E3825 {
            get {
                return ResourceManager.GetString("E3825", resourceCulture);
            }
        }
        
        public static string E3826 {
            get {
                return ResourceManager.GetString("E3826", resourceCulture);
            }
        }
        
        public static string E3827 {
            get {
                return ResourceManager.GetString("E3827", resourceCulture);
            }
        }
        
        public static string E3828 {
            get {
                return ResourceManager.GetString("E3828", resourceCulture);
            }
        }
        
        public static string E3830 {
            get {
                return ResourceManager.GetString("E3830", resourceCulture);
            }
        }
        
        public static string E3831 {
            get {
                return ResourceManager.GetString("E3831", resourceCulture);
            }
        }
        
        public static string E3832 {
            get {
                return ResourceManager.GetString("E3832", resourceCulture);
            }
        }
        
        public static string E3833 {
            get {
                return ResourceManager.GetString("E3833", resourceCulture);
            }
        }
        
        public static string E3835 {
            get {
                return ResourceManager.GetString("E3835", resourceCulture);
            }
        }
        
        public static string E3836 {
            get {
                return ResourceManager.GetString("E3836", resourceCulture);
            }
        }
        
        public static string E3837 {
            get {
                return ResourceManager.GetString("E3837", resourceCulture);
            }
        }
        
        public static string E3838 {
            get {
                return ResourceManager.GetString("E3838", resourceCulture);
            }
        }
        
        public static string E3839 {
            get {
                return ResourceManager.GetString("E3839", resourceCulture);
            }
        }
        
        public static string E3840 {
            get {
                return ResourceManager.GetString("E3840", resourceCulture);
            }
        }
        
        public static string E3841 {
            get {
                return ResourceManager.GetString("E3841", resourceCulture);
            }
        }
        
        public static string E3842 {
            get {
                return ResourceManager.GetString("E3842", resourceCulture);
            }
        }
        
        public static string E3844 {
            get {
                return ResourceManager.GetString("E3844", resourceCulture);
            }
        }
        
        public static string E3845 {
            get {
                return ResourceManager.GetString("E3845", resourceCulture);
            }
        }
        
        public static string E3846 {
            get {
                return ResourceManager.GetString("E3846", resourceCulture);
            }
        }
        
        public static string E3847 {
            get {
                return ResourceManager.GetString("E3847", resourceCulture);
            }
        }
        
        public static string E3848 {
            get {
                return ResourceManager.GetString("E3848", resourceCulture);
            }
        }
        
        public static string E3849 {
            get {
                return ResourceManager.GetString("E3849", resourceCulture);
            }
        }
        
        public static string E3850 {
            get {
                return ResourceManager.GetString("E3850", resourceCulture);
            }
        }
        
        public static string E3851 {
            get {
                return ResourceManager.GetString("E3851", resourceCulture);
            }
        }
        
        public static string E3852 {
            get {
                return ResourceManager.GetString("E3852", resourceCulture);
            }
        }
        
        public static string E3853 {
            get {
                return ResourceManager.GetString("E3853", resourceCulture);
            }
        }
        
        public static string E3854 {
            get {
                return ResourceManager.GetString("E3854", resourceCulture);
            }
        }
        
        public static string E3855 {
            get {
                return ResourceManager.GetString("E3855", resourceCulture);
            }
        }
        
        public static string E3857 {
            get {
                return ResourceManager.GetString("E3857", resourceCulture);
            }
        }
        
        public static string E3858 {
            get {
                return ResourceManager.GetString("E3858", resourceCulture);
            }
        }
        
        public static string E3860 {
            get {
                return ResourceManager.GetString("E3860", resourceCulture);
            }
        }
        
        public static string E3861 {
            get {
                return ResourceManager.GetString("E3861", resourceCulture);
            }
        }
        
        public static string E3862 {
            get {
                return ResourceManager.GetString("E3862", resourceCulture);
            }
        }
        
        public static string E3863 {
            get {
                return ResourceManager.GetString("E3863", resourceCulture);
            }
        }
        
        public static string E3864 {
            get {
                return ResourceManager.GetString("E3864", resourceCulture);
            }
        }
        
        public static string E3865 {
            get {
                return ResourceManager.GetString("E3865", resourceCulture);
            }
        }
        
        public static string E3866 {
            get {
                return ResourceManager.GetString("E3866", resourceCulture);
            }
        }
        
        public static string E3868 {
            get {
                return ResourceManager.GetString("E3868", resourceCulture);
            }
        }
        
        public static string E3869 {
            get {
                return ResourceManager.GetString("E3869", resourceCulture);
            }
        }
        
        public static string E3870 {
            get {
                return ResourceManager.GetString("E3870", resourceCulture);
            }
        }
        
        public static string E3871 {
            get {
                return ResourceManager.GetString("E3871", resourceCulture);
            }
        }
        
        public static string E3873 {
            get {
                return ResourceManager.GetString("E3873", resourceCulture);
            }
        }
        
        public static string E3874 {
            get {
                return ResourceManager.GetString("E3874", resourceCulture);
            }
        }
        
        public static string E3875 {
            get {
                return ResourceManager.GetString("E3875", resourceCulture);
            }
        }
        
        public static string E3876 {
            get {
                return ResourceManager.GetString("E3876", resourceCulture);
            }
        }
        
        public static string E3877 {
            get {
                return ResourceManager.GetString("E3877", resourceCulture);
            }
        }
        
        public static string E3880 {
            get {
                return ResourceManager.GetString("E3880", resourceCulture);
            }
        }
        
        public static string E3882 {
            get {
                return ResourceManager.GetString("E3882", resourceCulture);
            }
        }
        
        public static string E3883 {
            get {
                return ResourceManager.GetString("E3883", resourceCulture);
            }
        }
        
        public static string E3884 {
            get {
                return ResourceManager.GetString("E3884", resourceCulture);
            }
        }
        
        public static string E3886 {
            get {
                return ResourceManager.GetString("E3886", resourceCulture);
            }
        }
        
        public static string E3887 {
            get {
                return ResourceManager.GetString("E3887", resourceCulture);
            }
        }
        
        public static string E3888 {
            get {
                return ResourceManager.GetString("E3888", resourceCulture);
            }
        }
        
        public static string E3889 {
            get {
                return ResourceManager.GetString("E3889", resourceCulture);
            }
        }
        
        public static string E3890 {
            get {
                return ResourceManager.GetString("E3890", resourceCulture);
            }
        }
        
        public static string E3891 {
            get {
                return ResourceManager.GetString("E3891", resourceCulture);
            }
        }
        
        public static string E3892 {
            get {
                return ResourceManager.GetString("E3892", resourceCulture);
            }
        }
        
        public static string E3893 {
            get {
                return ResourceManager.GetString("E3893", resourceCulture);
            }
        }
        
        public static string E3894 {
            get {
                return ResourceManager.GetString("E3894", resourceCulture);
            }
        }
        
        public static string E3895 {
            get {
                return ResourceManager.GetString("E3895", resourceCulture);
            }
        }
        
        public static string E3896 {
            get {
                return ResourceManager.GetString("E3896", resourceCulture);
            }
        }
        
        public static string E3897 {
            get {
                return ResourceManager.GetString("E3897", resourceCulture);
            }
        }

        public static string E3898 {
            get {
                return ResourceManager.GetString("E3898", resourceCulture);
            }
        }
        
        public static string E3899 {
            get {
                return ResourceManager.GetString("E3899", resourceCulture);
            }
        }
        
        public static string E3900 {
            get {
                return ResourceManager.GetString("E3900", resourceCulture);
            }
        }
        
        public static string E3901 {
            get {
                return ResourceManager.GetString("E3901", resourceCulture);
            }
        }
        
        public static string E3902 {
            get {
                return ResourceManager.GetString("E3902", resourceCulture);
            }
        }
        
        public static string E3903 {
            get {
                return ResourceManager.GetString("E3903", resourceCulture);
            }
        }
        
        public static string E3905 {
            get {
                return ResourceManager.GetString("E3905", resourceCulture);
            }
        }
        
        public static string E3906 {
            get {
                return ResourceManager.GetString("E3906", resourceCulture);
            }
        }
        
        public static string E3907 {
            get {
                return ResourceManager.GetString("E3907", resourceCulture);
            }
        }
        
        public static string E3908 {
            get {
                return ResourceManager.GetString("E3908", resourceCulture);
            }
        }
        
        public static string E3909 {
            get {
                return ResourceManager.GetString("E3909", resourceCulture);
            }
        }
        
        public static string E3910 {
            get {
                return ResourceManager.GetString("E3910", resourceCulture);
            }
        }
        
        public static string E3912 {
            get {
                return ResourceManager.GetString("E3912", resourceCulture);
            }
        }
        
        public static string E3913 {
            get {
                return ResourceManager.GetString("E3913", resourceCulture);
            }
        }
        
        public static string E3914 {
            get {
                return ResourceManager.GetString("E3914", resourceCulture);
            }
        }
        
        public static string E3915 {
            get {
                return ResourceManager.GetString("E3915", resourceCulture);
            }
        }
        
        public static string E3916 {
            get {
                return ResourceManager.GetString("E3916", resourceCulture);
            }
        }
        
        public static string E3921 {
            get {
                return ResourceManager.GetString("E3921", resourceCulture);
            }
        }
        
        public static string E3923 {
            get {
                return ResourceManager.GetString("E3923", resourceCulture);
            }
        }
        
        public static string E3924 {
            get {
                return ResourceManager.GetString("E3924", resourceCulture);
            }
        }
        
        public static string E3925 {
            get {
                return ResourceManager.GetString("E3925", resourceCulture);
            }
        }
        
        public static string E3926 {
            get {
                return ResourceManager.GetString("E3926", resourceCulture);
            }
        }
        
        public static string E3927 {
            get {
                return ResourceManager.GetString("E3927", resourceCulture);
            }
        }
        
        public static string E3928 {
            get {
                return ResourceManager.GetString("E3928", resourceCulture);
            }
        }
        
        public static string E3929 {
            get {
                return ResourceManager.GetString("E3929", resourceCulture);
            }
        }
        
        public static string E3930 {
            get {
                return ResourceManager.GetString("E3930", resourceCulture);
            }
        }
        
        public static string E3931 {
            get {
                return ResourceManager.GetString("E3931", resourceCulture);
            }
        }
        
        public static string E3933 {
            get {
                return ResourceManager.GetString("E3933", resourceCulture);
            }
        }
        
        public static string E3935 {
            get {
                return ResourceManager.GetString("E3935", resourceCulture);
            }
        }
        
        public static string E3936 {
            get {
                return ResourceManager.GetString("E3936", resourceCulture);
            }
        }
        
        public static string E3938 {
            get {
                return ResourceManager.GetString("E3938", resourceCulture);
            }
        }
        
        public static string E3939 {
            get {
                return ResourceManager.GetString("E3939", resourceCulture);
            }
        }
        
        public static string E3940 {
            get {
                return ResourceManager.GetString("E3940", resourceCulture);
            }
        }
        
        public static string E3941 {
            get {
                return ResourceManager.GetString("E3941", resourceCulture);
            }
        }
        
        public static string E3942 {
            get {
                return ResourceManager.GetString("E3942", resourceCulture);
            }
        }
        
        public static string E3943 {
            get {
                return ResourceManager.GetString("E3943", resourceCulture);
            }
        }
        
        public static string E3944 {
            get {
                return ResourceManager.GetString("E3944", resourceCulture);
            }
        }
        
        public static string E3945 {
            get {
                return ResourceManager.GetString("E3945", resourceCulture);
            }
        }
        
        public static string E3946 {
            get {
                return ResourceManager.GetString("E3946", resourceCulture);
            }
        }
        
        public static string E3947 {
            get {
                return ResourceManager.GetString("E3947", resourceCulture);
            }
        }
        
        public static string E3948 {
            get {
                return ResourceManager.GetString("E3948", resourceCulture);
            }
        }
        
        public static string E3949 {
            get {
                return ResourceManager.GetString("E3949", resourceCulture);
            }
        }
        
        public static string E3950 {
            get {
                return ResourceManager.GetString("E3950", resourceCulture);
            }
        }
        
        public static string E3952 {
            get {
                return ResourceManager.GetString("E3952", resourceCulture);
            }
        }
        
        public static string E3953 {
            get {
                return ResourceManager.GetString("E3953", resourceCulture);
            }
        }
        
        public static string E3954 {
            get {
                return ResourceManager.GetString("E3954", resourceCulture);
            }
        }
        
        public static string E3955 {
            get {
                return ResourceManager.GetString("E3955", resourceCulture);
            }
        }
        
        public static string E3956 {
            get {
                return ResourceManager.GetString("E3956", resourceCulture);
            }
        }

        public static string E3957 {
            get {
                return ResourceManager.GetString("E3957", resourceCulture);
            }
        }
        
        public static string E3958 {
            get {
                return ResourceManager.GetString("E3958", resourceCulture);
            }
        }
        
        public static string E3959 {
            get {
                return ResourceManager.GetString("E3959", resourceCulture);
            }
        }
        
        public static string E3960 {
            get {
                return ResourceManager.GetString("E3960", resourceCulture);
            }
        }
        
        public static string E3961 {
            get {
                return ResourceManager.GetString("E3961", resourceCulture);
            }
        }
        
        public static string E3962 {
            get {
                return ResourceManager.GetString("E3962", resourceCulture);
            }
        }
        
        public static string E3963 {
            get {
                return ResourceManager.GetString("E3963", resourceCulture);
            }
        }
        
        public static string E3964 {
            get {
                return ResourceManager.GetString("E3964", resourceCulture);
            }
        }
        
        public static string E3965 {
            get {
                return ResourceManager.GetString("E3965", resourceCulture);
            }
        }
        
        public static string E3966 {
            get {
                return ResourceManager.GetString("E3966", resourceCulture);
            }
        }
        
        public static string E3967 {
            get {
                return ResourceManager.GetString("E3967", resourceCulture);
            }
        }
        
        public static string E3968 {
            get {
                return ResourceManager.GetString("E3968", resourceCulture);
            }
        }
        
        public static string E3969 {
            get {
                return ResourceManager.GetString("E3969", resourceCulture);
            }
        }
        
        public static string E3970 {
            get {
                return ResourceManager.GetString("E3970", resourceCulture);
            }
        }
        
        public static string E3971 {
            get {
                return ResourceManager.GetString("E3971", resourceCulture);
            }
        }
        
        public static string E3972 {
            get {
                return ResourceManager.GetString("E3972", resourceCulture);
            }
        }
        
        public static string E3973 {
            get {
                return ResourceManager.GetString("E3973", resourceCulture);
            }
        }
        
        public static string E3974 {
            get {
                return ResourceManager.GetString("E3974", resourceCulture);
            }
        }
        
        public static string E3975 {
            get {
                return ResourceManager.GetString("E3975", resourceCulture);
            }
        }

        public static string E3976 {
            get {
                return ResourceManager.GetString("E3976", resourceCulture);
            }
        }
        
        public static string E3977 {
            get {
                return ResourceManager.GetString("E3977", resourceCulture);
            }
        }
        
        public static string E3978 {
            get {
                return ResourceManager.GetString("E3978", resourceCulture);
            }
        }
        
        public static string E3979 {
            get {
                return ResourceManager.GetString("E3979", resourceCulture);
            }
        }
        
        public static string E3980 {
            get {
                return ResourceManager.GetString("E3980", resourceCulture);
            }
        }
        
        public static string E3982 {
            get {
                return ResourceManager.GetString("E3982", resourceCulture);
            }
        }
        
        public static string E3983 {
            get {
                return ResourceManager.GetString("E3983", resourceCulture);
            }
        }
        
        public static string E3984 {
            get {
                return ResourceManager.GetString("E3984", resourceCulture);
            }
        }
        
        public static string E3985 {
            get {
                return ResourceManager.GetString("E3985", resourceCulture);
            }
        }
        
        public static string E3986 {
            get {
                return ResourceManager.GetString("E3986", resourceCulture);
            }
        }
        
        public static string E3988 {
            get {
                return ResourceManager.GetString("E3988", resourceCulture);
            }
        }
        
        public static string E3989 {
            get {
                return ResourceManager.GetString("E3989", resourceCulture);
            }
        }
        
        public static string E3990 {
            get {
                return ResourceManager.GetString("E3990", resourceCulture);
            }
        }
        
        public static string E3991 {
            get {
                return ResourceManager.GetString("E3991", resourceCulture);
            }
        }
        
        public static string E3992 {
            get {
                return ResourceManager.GetString("E3992", resourceCulture);
            }
        }
        
        public static string E3993 {
            get {
                return ResourceManager.GetString("E3993", resourceCulture);
            }
        }
        
        public static string E3994 {
            get {
                return ResourceManager.GetString("E3994", resourceCulture);
            }
        }
        
        public static string E3995 {
            get {
                return ResourceManager.GetString("E3995", resourceCulture);
            }
        }
        
        public static string E3996 {
            get {
                return ResourceManager.GetString("E3996", resourceCulture);
            }
        }
        
        public static string E3997 {
            get {
                return ResourceManager.GetString("E3997", resourceCulture);
            }
        }
        
        public static string E3998 {
            get {
                return ResourceManager.GetString("E3998", resourceCulture);
            }
        }
        
        public static string E3999 {
            get {
                return ResourceManager.GetString("E3999", resourceCulture);
            }
        }
        
        public static string E4001 {
            get {
                return ResourceManager.GetString("E4001", resourceCulture);
            }
        }
        
        public static string E4002 {
            get {
                return ResourceManager.GetString("E4002", resourceCulture);
            }
        }
        
        public static string E4003 {
            get {
                return ResourceManager.GetString("E4003", resourceCulture);
            }
        }
        
        public static string E4004 {
            get {
                return ResourceManager.GetString("E4004", resourceCulture);
            }
        }
        
        public static string E4005 {
            get {
                return ResourceManager.GetString("E4005", resourceCulture);
            }
        }
        
        public static string E4006 {
            get {
                return ResourceManager.GetString("E4006", resourceCulture);
            }
        }
        
        public static string E4007 {
            get {
                return ResourceManager.GetString("E4007", resourceCulture);
            }
        }
        
        public static string E4008 {
            get {
                return ResourceManager.GetString("E4008", resourceCulture);
            }
        }
        
        public static string E4009 {
            get {
                return ResourceManager.GetString("E4009", resourceCulture);
            }
        }
        
        public static string E4010 {
            get {
                return ResourceManager.GetString("E4010", resourceCulture);
            }
        }
        
        public static string E4011 {
            get {
                return ResourceManager.GetString("E4011", resourceCulture);
            }
        }
        
        public static string E4012 {
            get {
                return ResourceManager.GetString("E4012", resourceCulture);
            }
        }
        
        public static string E4013 {
            get {
                return ResourceManager.GetString("E4013", resourceCulture);
            }
        }
        
        public static string E4014 {
            get {
                return ResourceManager.GetString("E4014", resourceCulture);
            }
        }
        
        public static string E4015 {
            get {
                return ResourceManager.GetString("E4015", resourceCulture);
            }
        }
        
        public static string E4016 {
            get {
                return ResourceManager.GetString("E4016", resourceCulture);
            }
        }
        
        public static string E4017 {
            get {
                return ResourceManager.GetString("E4017", resourceCulture);
            }
        }
        
        public static string E4018 {
            get {
                return ResourceManager.GetString("E4018", resourceCulture);
            }
        }
        
        public static string E4019 {
            get {
                return ResourceManager.GetString("E4019", resourceCulture);
            }
        }

        public static string E4023 {
            get {
                return ResourceManager.GetString("E4023", resourceCulture);
            }
        }
        
        public static string E4024 {
            get {
                return ResourceManager.GetString("E4024", resourceCulture);
            }
        }
        
        public static string E4026 {
            get {
                return ResourceManager.GetString("E4026", resourceCulture);
            }
        }
        
        public static string E4027 {
            get {
                return ResourceManager.GetString("E4027", resourceCulture);
            }
        }
        
        public static string E4028 {
            get {
                return ResourceManager.GetString("E4028", resourceCulture);
            }
        }
        
        public static string E4029 {
            get {
                return ResourceManager.GetString("E4029", resourceCulture);
            }
        }
        
        public static string E4030 {
            get {
                return ResourceManager.GetString("E4030", resourceCulture);
            }
        }
        
        public static string E4031 {
            get {
                return ResourceManager.GetString("E4031", resourceCulture);
            }
        }

        public static string E4065 {
            get {
                return ResourceManager.GetString("E4065", resourceCulture);
            }
        }
        
        public static string E4066 {
            get {
                return ResourceManager.GetString("E4066", resourceCulture);
            }
        }
        
        public static string E4067 {
            get {
                return ResourceManager.GetString("E4067", resourceCulture);
            }
        }
        
        public static string E4084 {
            get {
                return ResourceManager.GetString("E4084", resourceCulture);
            }
        }
        
        public static string E4099 {
            get {
                return ResourceManager.GetString("E4099", resourceCulture);
            }
        }
        
        public static string E4100 {
            get {
                return ResourceManager.GetString("E4100", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Failed to generate required http étag header, thus, client cannot be supplied with data in http RESTful manner. Check coded MIME in RESTVerb..
        /// </summary>
        public static string E5110 {
            get {
                return ResourceManager.GetString("E5110", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to http étag could not be calculated. Check coded MIME in RESTVerb..
        /// </summary>
        public static string E5111 {
            get {
                return ResourceManager.GetString("E5111", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to generate required http RESTful PATH. Check coded MIME in RESTVerb..
        /// </summary>
        public static string E5112 {
            get {
                return ResourceManager.GetString("E5112", resourceCulture);
            }
        }
    }
}
